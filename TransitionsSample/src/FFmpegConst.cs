/*
 * Declares the option sets for audio and video encoding, slide playback status, image drawing and
 * transition effects, all as enums. Every member takes its value from its position, counting from
 * zero. The first group has no namespace and default internal access, so it lives in the global
 * namespace. The last two enums are public inside TransitionsSample.
 */
using System.Windows.Forms;
using System.Drawing;

// FFMpeg configuration an parameter 

#region FFMpeg-Enum

	enum AudioBitrate
	{
		/// <summary>
		/// abrAuto is 0, so it is the value of an uninitialized AudioBitrate; the first member of
		/// every enum here is likewise its default.
		/// </summary>
		abrAuto,
		abr16, abr32, abr64, abr80,
		abr96, abr128, abr160, abr192,
		abr256, abr320, abr360, abr400,
		abr480,
	}
	enum AudioChannel
	{
		acKeepOriginal, acMono, acStereo, ac5x1
	}
	enum AudioSamplerate
	{
		asrKeepOriginal, asr8000,
		asr11025, asr22050,
		asr44100, asr48000
	}
	enum AudioEncoder
	{
		aeAuto, aeAAC, aeAC3, aeFLAC, aeMP3
	}
    enum AudioVolume 
    {
        avKeepOriginal, av255, av225, av200, av180, av150, av100, av50, av0 
    }
	enum VideoBitRate
	{
		vbrKeepOriginal,
		/// <summary>
		/// Members are numbered by position, so vbr64 is 1, and inserting an entry shifts every
		/// later value.
		/// </summary>
		vbr64, vbr128, vbr256, vbr384,
		vbr512, vbr640, vbr768, vbr900,
		vbr1200, vbr1500, vbr2000, 
		vbr2500, vbr3000, vbr4000, 
		vbr6000, vbr8000, vbr10000,
		vbr12000, vbr15000, vbr20000,
		vbr25000, vbr30000, vbr35000
	}
	enum VideoAspectRatio
	{
		varAuto, var4x3, var16x9, var37x20, var47x20
	}
	enum VideoResolution
	{
		vrKeepOriginal, vr128x96, vr160x120,
		vr176x144, vr320x200, vr320x240,
		vr362x288, vr640x350, vr640x480,
		vr704x576, vr720x480, vr720x576,
		vr800x600, vr852x480, vr1024x768,
		vr1280x720, vr1280x1024, vr1366x768,
		vr1600x1024, vr1600x1200, vr1920x1080
	}
	enum VideoQuality
	{
		vqAuto, vqFast, vqMedium, vqSlow
	}
	enum VideoFrameRate
	{
		vfrKeepOriginal,
		vfr10, vfr12, vfr15,
		vfr23x97, vfr25, vfr29x97, vfr30
	}
	enum VideoNorm
	{
		vnAuto, vnPAL, vnNTSC
	}
	enum VideoEncoder
	{
		veAuto, veDivX, veXviD,
		veH264, veMPEG4, veH263,
		veSorensonH263, veMPEG2
	}
	enum VideoFormat
	{
		vfAVI, vfMPG, vfMP4, vfWMV,
		vfMKV, vfMOV, vfRM, vf3GP,
		vf3G2, vfFLV, vfSWF, vfVCD,
		/// <summary>
		/// vfEND comes last, so its value of 15 equals the number of members before it.
		/// </summary>
		vfDVD, vfDV, vfTS, vfEND
	}
	enum SlidePlayStatus
	{
		/// <summary>
		/// spsLast is 3, one past spsPlaying.
		/// </summary>
		spsStopped, spsPaused, spsPlaying, spsLast
	}

    namespace TransitionsSample
    {
        /// <summary>
        /// Image draw mode.
        /// </summary>
        public enum ImageDrawMode
        {
            Zoom,
            Stretch,
            Copy
        }

        /// <summary>
        /// Transition effect.
        /// </summary>
        public enum TransitionEffects
        {
            /// <summary>
            /// None is set to 0 explicitly, which matches the default numbering and makes it the
            /// enum's default value.
            /// </summary>
            None = 0,
            Fade,
            Dissolve,
            ZoomIn,
            ZoomOut,
            SlideLeft,
            SlideRight,
            SlideUp,
            SlideDown,
            SlideWhiteFlash,
            SlideTopLeftToBottomRight,
            SlideTopRightToBottomLeft,
            SlideBottomRightToTopLeft,
            SlideBottomLeftToTopRight,
            SlideStretchHorizontal,
            SlideStretchVertical,
            SlideWipeHorizontal,
            SlideWipeVertical,
            SlideWipeByBlock,
            SlideWipeRotationClockwise,
            SlideWipeRotationClockunwise,
            SlideRotateSpiralling,
            SlideRotateClockwiseAxisX,
            SlideRotateClockunwiseAxisX,
            SlideRotateClockwiseAxisY,
            SlideRotateClockunwiseAxisY,
            SlideForwardZAxis,
            SlideBackwardZAxis,
            FlipLeftRight,
            /// <summary>
            /// END is 29, the number of effects listed before it, None included.
            /// </summary>
            END
        }
    }

#endregion
