/*
 * Runs timed image transitions that blend or move a front bitmap over a back one, for a slideshow
 * control. CreateTransition picks a subclass from the effect. The caller then calls Start, a
 * thread-pool timer drives Step, and Finish stops the timer. Changed and Finished events are
 * delivered to controls on their own thread. The fade transition sets the alpha of each image
 * through ColorMatrix and keeps a millisecond clock that decides which text title and rising
 * sprite animation to overlay. Timer ticks and Draw share one lock, and each fade step waits until
 * a frame has been painted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TransitionsSample
{
	/// <summary>
	/// This control acts as a container for a bunch of simple image transitions
	/// </summary>
	/// <seealso cref="FadeTransition"/>
	public partial class ucTransitions : System.Windows.Forms.UserControl, System.ComponentModel.ICustomTypeDescriptor
	{
		#region TRANSITION SUPPORTING CLASSES

		// <summary>
		// Base transition class - offers no visual effect whatsoever
		// </summary>
		private abstract partial class Transition
		{
			/// <summary>
			/// Maps the effect to a transition subclass and passes every argument through
			/// unchanged, except FlipLeftRight, whose step time is multiplied by 5 (a 40 ms step
			/// becomes 200 ms). Any effect without a case falls back to NoTransition, which keeps
			/// only the front image.
			/// </summary>
			public static Transition CreateTransition(TransitionEffects effect, Bitmap front, Bitmap back, Bitmap frontorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int istartsecond,LinkedList<TextTitleUnit3> List_Text_Titles,
        int recw, int recth, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
			{
        istartsecond.ToString();

				switch(effect)
				{
          case TransitionEffects.ZoomIn:
            return new ZoomInTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
          case TransitionEffects.ZoomOut:
            return new ZoomOutTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.Fade:
            return new FadeTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.Dissolve:
            return new DissolveTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideDown:
            return new SlideDownTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
          case TransitionEffects.SlideWhiteFlash:
            return new SlideWhiteFlashTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideUp:
            return new SlideUpTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRight:
            return new SlideRightTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideLeft:
            return new SlideLeftTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideTopLeftToBottomRight:
            return new SlideTopLeftToBottomRightTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideTopRightToBottomLeft:
            return new SlideTopRightToBottomLeftTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideBottomLeftToTopRight:
            return new SlideBottomLeftToTopRightTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideBottomRightToTopLeft:
            return new SlideBottomRightToTopLeftTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideStretchHorizontal:
            return new SlideStretchHorizontalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideStretchVertical:
            return new SlideStretchVerticalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideWipeHorizontal:
            return new SlideWipeHorizontalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideWipeVertical:
            return new SlideWipeVerticalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideWipeByBlock:
            return new SlideWipeByBlockTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideWipeRotationClockwise:
            return new SlideWipeRotationClockwiseTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideWipeRotationClockunwise:
            return new SlideWipeRotationClockunwiseTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRotateSpiralling:
            return new SlideRotateSpirallingTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRotateClockwiseAxisX:
            return new SlideRotateClockwiseAxisXTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRotateClockunwiseAxisX:
            return new SlideRotateClockunwiseAxisXTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRotateClockwiseAxisY:
            return new SlideRotateClockwiseAxisYTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideRotateClockunwiseAxisY:
            return new SlideRotateClockunwiseAxisYTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.SlideForwardZAxis:
            return new SlideForwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
          case TransitionEffects.SlideBackwardZAxis:
            return new SlideBackwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					case TransitionEffects.FlipLeftRight:
            return new FlipLeftRightTransition(front, back, frontorig, transitionTime, slideTime, stepTime*5, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
					default:
						return new NoTransition(front);
				}
			}

			/// <summary>
			/// Starts idle: neither transitioning nor finished. _sync is the lock that the methods
			/// below take, because timer ticks and painting run on different threads.
			/// </summary>
			public Transition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial)
			{				
        _back = bg;
				_front = fg;
        _frontorig = fg;
				_transitionTime = transitionTime;
				_slideTime = slideTime;
        _stepTime = stepTime;
				_currentStep = currentStep;
				_transitioning = false;
				_finished = false;
				_sync = new object();
			}

			/// <summary>
			/// Marks the transition as running, then raises Changed after the lock block so
			/// handlers can repaint without holding _sync.
			/// </summary>
			public virtual void Start()
			{
				lock(_sync)
				{
					_transitioning = true;
				}
				RaiseChanged();
			}

			public virtual void Stop()
			{
				Finish();
			}

			/// <summary>
			/// Ends once _currentStep reaches _transitionTime, and otherwise asks for a repaint.
			/// Both calls happen while _sync is held. C# locks are reentrant, so Finish can take
			/// the same lock again on this thread.
			/// </summary>
			public virtual void Step()
			{
				lock(_sync)
				{
					if(_currentStep >= _transitionTime)
						Finish();
					else
						RaiseChanged();
				}
			}

			/// <summary>
			/// Clearing _transitioning and setting _finished in one lock block keeps
			/// IsTransitioning and IsFinished from both reading true. Finished is raised after that
			/// block.
			/// </summary>
			public virtual void Finish()
			{
				lock(_sync)
				{
					_transitioning = false;
					_finished = true;
				}
				RaiseFinished();
			}

			/// <summary>
			/// Reads the flag under _sync so a value written on the timer thread is read
			/// consistently.
			/// </summary>
			public virtual bool IsTransitioning
			{
				get 
				{
					bool result;
					lock(_sync)
					{
						result = _transitioning;
					}
					return result;
				}
			}

			public virtual bool IsFinished
			{
				get
				{
					bool result;
					lock(_sync)
					{
						result = _finished;
					}
					return result;
				}
			}
      public event EventHandler Changed;
			/// <summary>
			/// Calls each handler separately. If a handler's target is an ISynchronizeInvoke, such
			/// as a control, and that target needs invoking, the call is queued with BeginInvoke
			/// and runs later on the target's thread. Any other handler runs synchronously on the
			/// calling thread through DynamicInvoke.
			/// </summary>
			protected virtual void RaiseChanged()
			{
				if(Changed != null)
				{
					foreach(Delegate d in Changed.GetInvocationList())
					{
						ISynchronizeInvoke s = d.Target as ISynchronizeInvoke;
						if(s != null && s.InvokeRequired)
						{
							// BeginInvoke returns without waiting, so the raising thread does not
							// block on the target thread.
							s.BeginInvoke(d, new object[] {this, EventArgs.Empty});
						}
						else
						{
							d.DynamicInvoke(new object[] {this, EventArgs.Empty});
						}
					}
				}
			}

      public event EventHandler Finished;
			/// <summary>
			/// Uses the same dispatch rule as RaiseChanged, for the Finished event.
			/// </summary>
			protected virtual void RaiseFinished()
      {
				if(Finished != null)
				{
					foreach(Delegate d in Finished.GetInvocationList())
					{
						ISynchronizeInvoke s = d.Target as ISynchronizeInvoke;
						if(s != null && s.InvokeRequired)
						{
							s.BeginInvoke(d, new object[] {this, EventArgs.Empty});
						}
						else
						{
							d.DynamicInvoke(new object[] {this, EventArgs.Empty});
						}
					}
				}
			}
		}
    
    // <summary>
    // Offers no transition effect (well OK, it's a sudden switch)
    // </summary>
    private class NoTransition : Transition
    {
      /// <summary>
      /// Has no background, timing or steps; it holds only the image to show.
      /// </summary>
      public NoTransition(Bitmap img) : base(img, null, null, 0, 0, 0, 0, true) {}

      /// <summary>
      /// Start finishes at once, so listeners see Changed and then Finished within the one call.
      /// </summary>
      public override void Start()
      {
        base.Start ();
        Finish ();
      }

      /// <summary>
      /// Does nothing, because there is no progress to advance.
      /// </summary>
      public override void Step()
      {
      }

      public override void Finish()
      {
        base.Finish ();
      }

      public override void Draw(Graphics g)
      {
        g.DrawImage (_front, 0, 0);
      }

      /// <summary>
      /// Only the front image is used here; the new background is ignored.
      /// </summary>
      public override void Resize(Bitmap newFg, Bitmap newBg)
      {
        _front = newFg;
      }
    }


    // <summary>
    // Fades from one image to another image
    // </summary>
		private class FadeTransition : Transition
		{
			/// <summary>
			/// _cmFg and _cmBg scale the alpha channel (Matrix33) of the front and back images.
			/// _fade is the front's opacity, from 0 to 1.
			/// </summary>
			private ColorMatrix _cmFg, _cmBg;
			private float _fade;
			private System.Drawing.Rectangle _clientRectangle;
			/// <summary>
			/// Thread-pool timer that calls Timer. Start creates it and Finish disposes it.
			/// </summary>
			private System.Threading.Timer _timer;
      private bool _b_Trial;
      private int _transitionTime = 0;
      private int _stepTime = 0;
      /// <summary>
      /// iFrame counts the Draw calls made while transitioning, and iFrameNext is the count that
      /// Step waits for. The fade therefore advances at most one step per painted frame.
      /// </summary>
      private int iFrame=0;
      private int iFrameNext=1;
      /// <summary>
      /// Transition clock in milliseconds. Text titles and animations compare istartcurrentms /
      /// 1000 with their start seconds.
      /// </summary>
      private int istartcurrentms = 0;

      /// <summary>
      /// irectw and irecth give the frame size used to place text titles while recording.
      /// </summary>
      private int irectw = 0;
      private int irecth = 0;
      private int i_play_width2 = 0;
      private int i_play_height2 = 0;
      /// <summary>
      /// Keeps the clock's starting value so Finish can count how far the clock moved.
      /// </summary>
      private int istarttimecurrentms;

      /// <summary>
      /// Clears this transition's own copy of the animation entries.
      /// </summary>
      public void EmptyListAnimationTitles()
      {
        List_Animation_Titles.Clear();
      }

      /// <summary>
      /// Appends a new AnimationUnit3 built from the arguments. The sprite list is stored by
      /// reference, so sprite angles and positions are shared with every other holder of that list.
      /// </summary>
      public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
      {
        AnimationUnit3 tu = new AnimationUnit3();
        tu.i_start_in_seconds = i_start;
        tu.i_duration_in_seconds = i_duration;
        tu.i_x_start_in_image = ixstart;
        tu.i_x_end_in_image = ixend;
        tu.i_type = i_type;
        tu.i_quantity = i_quantity;
        tu.i_size = i_size;
        tu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
        tu.List_Animation_Images = List_Animation_Images;
        List_Animation_Titles.AddLast(tu);
      }



      /// <summary>
      /// Copies filled by the constructor. Later changes to the caller's lists do not change which
      /// entries this transition draws.
      /// </summary>
      private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

      private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

      public void EmptyListTextTitles()
      {
        List_Text_Titles_This.Clear();
      }

      /// <summary>
      /// Appends one text title, copied field by field into a new TextTitleUnit3.
      /// </summary>
      public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
      {
        TextTitleUnit3 tu = new TextTitleUnit3();

        tu.i_start_in_seconds = i_start;
        tu.i_duration_in_seconds = i_duration;
        tu.stext = stext;
        tu.bPaintBG = bPaintBG;
        tu.colorText = colorText;
        tu.iposoftext = ipostext;
        tu.fontName = sfontName;
        tu.ifontSize = ifontSize;
        tu.i_x_start_in_image = ixstart;
        tu.i_x_end_in_image = ixend;
        tu.colorTextBG = colorTextBG;
        List_Text_Titles_This.AddLast(tu);
      }

      /// <summary>
      /// Rebuilds the animation list with tuinsert at position iindex. The current entries are
      /// copied into a temporary list, the list is emptied, and the copies are appended back in
      /// order, with tuinsert in place of the entry at iindex. An iindex outside 0..Count-1 leaves
      /// the same entries as fresh copies. ElementAt walks the linked list from its start on every
      /// call, so the cost grows with the square of the count.
      /// </summary>
      private void Replace_AnimationTitleUnit(int iindex, AnimationUnit3 tuinsert)
      {
        LinkedList<AnimationUnit3> List_Text_Titles_help = new LinkedList<AnimationUnit3>();

        for (int ilist = 0; ilist < List_Animation_Titles.Count; ilist++)
        {
          AnimationUnit3 tu = List_Animation_Titles.ElementAt(ilist);
          AnimationUnit3 tu2 = new AnimationUnit3();

          tu2.i_start_in_seconds = tu.i_start_in_seconds;
          tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
          tu2.i_type = tu.i_type;
          tu2.i_quantity = tu.i_quantity;
          tu2.i_size = tu.i_size;
          tu2.i_x_start_in_image = tu.i_x_start_in_image;
          tu2.i_x_end_in_image = tu.i_x_end_in_image;
          tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
          tu2.List_Animation_Images = tu.List_Animation_Images;
          List_Text_Titles_help.AddLast(tu2);
        }

        // The copy has to exist before this point, since emptying the list would otherwise lose
        // the entries being rebuilt.
        EmptyListAnimationTitles();

        for (int ilist = 0; ilist < List_Text_Titles_help.Count; ilist++)
        {
          AnimationUnit3 tu = List_Text_Titles_help.ElementAt(ilist);

          if (ilist == iindex)
          {
            List_Animation_Titles.AddLast(tuinsert);
          }
          else
          {
            AnimationUnit3 tu2 = new AnimationUnit3();

            tu2.i_start_in_seconds = tu.i_start_in_seconds;
            tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
            tu2.i_type = tu.i_type;
            tu2.i_quantity = tu.i_quantity;
            tu2.i_size = tu.i_size;
            tu2.i_x_start_in_image = tu.i_x_start_in_image;
            tu2.i_x_end_in_image = tu.i_x_end_in_image;
            tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
            tu2.List_Animation_Images = tu.List_Animation_Images;
            List_Animation_Titles.AddLast(tu2);
          }
        }
      }

			/// <summary>
			/// Needs at least one of the two images. A missing background is replaced by a blank
			/// 32-bit ARGB bitmap the size of the foreground, so the fade always has something to
			/// blend against.
			/// </summary>
			public FadeTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, 
        int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig):
			base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
			{
				if ( bg == null && fg == null )
					throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

				if ( bg == null )
				{
					_clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
					_back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
				}
				else
				{
          // Reading the background size is retried once a second while the bitmap is in use
          // elsewhere; any other error propagates out of the constructor.
          while (true)
          {
            try
            {
              _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
            }
            catch (InvalidOperationException)
            {
              Thread.Sleep(1000);
              continue;
            }
            break;
          }
				}

				// The fade starts fully on the background; Start sets the matrices to match.
				_fade = 0.0f;
				_cmFg = new ColorMatrix();
				_cmBg = new ColorMatrix();

        _b_Trial = m_b_trial;
        _transitionTime = transitionTime;
        _stepTime = stepTime;

        // With iFrame 0 and iFrameNext 1, the first Step waits until one Draw has run.
        iFrame = 0;
        iFrameNext = 1;

        // Both clocks begin at the caller's starting time.
        istartcurrentms = icurrentms;
        istarttimecurrentms = icurrentms;

        irectw = recw;
        irecth = rech;
        i_play_width2 = i_play_width;
        i_play_height2 = i_play_height;

        // Copies the text titles into this transition's own list.
        EmptyListTextTitles();
        for (int ilist = 0; ilist < List_Text_Titles.Count; ilist++)
        {
          TextTitleUnit3 tu = List_Text_Titles.ElementAt(ilist);

          AddLast(tu.i_start_in_seconds, tu.i_duration_in_seconds, tu.stext, tu.bPaintBG,
            tu.colorText, tu.iposoftext, tu.fontName, tu.ifontSize, 
            tu.i_x_start_in_image, tu.i_x_end_in_image, tu.colorTextBG);
        }
        
        // Copies the animation entries the same way; their sprite lists stay shared.
        for (int ilist = 0; ilist < List_Animation_Titles_Orig.Count; ilist++)
        {
          AnimationUnit3 tu = List_Animation_Titles_Orig.ElementAt(ilist);
          AddLastAnimation(tu.i_start_in_seconds, tu.i_duration_in_seconds, tu.i_x_start_in_image, tu.i_x_end_in_image,
            tu.i_type, tu.i_quantity, tu.i_size, tu.b_Loaded_For_Animation_to_Play, tu.List_Animation_Images);
        }
 			}
      /// <summary>
      /// Runs on a thread-pool thread at each tick. While the transition is running, not finished
      /// and not paused, it advances the clock and calls Step. In recording mode the clock advances
      /// by the saved speed factor per tick, or by 1 while that setting is still -1. Otherwise it
      /// advances by _stepTime, which equals the timer period. Any exception is swallowed, because
      /// an unhandled exception on a timer thread would end the process.
      /// </summary>
      private void Timer(object state)
      {
        lock (_sync)
        {
          try
          {
          if (_transitioning && !_finished && !_paused)
          {
            if (_recordingmode)
            {
                if (TransitionsSample.Properties.Settings.Default.fSpeedFactor == -1)
                {
                    istartcurrentms = istartcurrentms + 1;
                }
                else
                {
                    istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                }
            }
            else
            {
                istartcurrentms = istartcurrentms + _stepTime;
            }
              Step();
          }
          }
          catch
          {
          }
        }
      }

			/// <summary>
			/// Shows only the background at first: back alpha 1, front alpha 0. In recording mode
			/// the timer ticks every 1 ms; otherwise its period is _stepTime. base.Start runs after
			/// the lock block.
			/// </summary>
			public override void Start()
			{
				lock(_sync)
				{
					_cmBg.Matrix33 = 1.0F;
					_cmFg.Matrix33 = 0.0F;

          if (_recordingmode)
          {
            _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1,1);
          }
          else
          {
            _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
          }
  
				}
				base.Start ();
			}

			/// <summary>
			/// Advances only if a frame has been drawn since the last advance. Otherwise it returns
			/// without raising Changed, and the next timer tick tries again.
			/// </summary>
			public override void Step()
			{

				lock(_sync)
				{
          if (iFrame < iFrameNext)
          {
            return;
          }
          else
          {
            iFrameNext = iFrameNext + 1;

            // When the step count reaches transitionTime / stepTime (integer division),
            // _currentStep is forced to the end so this step completes the fade. Example: 2000 /
            // 100 = 20. When iFrameNext becomes 20, _currentStep becomes 2100, the fade is capped
            // at 1 and base.Step finishes. _stepTime must not be 0 here, since it is the divisor.
            if (iFrameNext == _transitionTime / _stepTime)
            {
                _currentStep = _transitionTime;
            }
            
            _currentStep = _currentStep + _stepTime;

            // The fade is the share of step time elapsed, capped at 1. The front alpha takes the
            // fade and the back takes the rest. Example: 500 of 2000 gives front 0.25 and back
            // 0.75.
            _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);
            _cmBg.Matrix33 = 1 - (_cmFg.Matrix33 = _fade);
          }
				}

        // One-shot request: after the first advanced step the transition pauses, and Timer skips
        // ticks while _paused is set.
        if (m_b_Pause_After_First_Step)
        {
          m_b_Pause_After_First_Step = false;
          _paused = true;
        }
				base.Step ();
			}
			/// <summary>
			/// Calling Change before Dispose stops further ticks from being scheduled. Setting the
			/// field to null makes a second Finish skip this block.
			/// </summary>
			public override void Finish()
			{
				lock(_sync)
				{
					if ( _timer != null )
					{
            _timer.Change(-1, -1);
            _timer.Dispose();
						_timer = null;
					}
				}
                // Calibrates once: the first finished recording fade while the setting is -1 stores
                // transitionTime / clock ticks / 2 with integer division and saves it. Example:
                // 2000 / 500 / 2 = 2. A tick count of 0, or above transitionTime / 2, stores nothing.
                int ticks = istartcurrentms - istarttimecurrentms;
                int speedFactor = ticks > 0 ? _transitionTime / ticks / 2 : 0;
                if (TransitionsSample.Properties.Settings.Default.fSpeedFactor == -1 && _recordingmode && speedFactor > 0)
                {
                    TransitionsSample.Properties.Settings.Default.fSpeedFactor = speedFactor;
                    TransitionsSample.Properties.Settings.Default.Save();
                }
				base.Finish ();
			}
      /// <summary>
      /// Draws under _sync, so a frame never interleaves with a timer tick. While transitioning it
      /// paints the background, then the front with its alpha, then an evaluation banner when
      /// recording in trial mode, at most one text title and at most one animation group, and
      /// finally counts the frame. Before Start it shows the background, and after Finish the
      /// front, both unscaled at the origin.
      /// </summary>
      public override void Draw(Graphics g)
			{
				lock(_sync)
				{
					if (_transitioning)
					{
            if (!_recordingmode)
            {
              Application.DoEvents();
            }
						// One ImageAttributes serves both images. SetColorMatrix replaces the
						// matrix each time, so the back and front each get their own alpha.
						ImageAttributes imgAttr =  new ImageAttributes();
						if ( _back != null )
						{
							imgAttr.SetColorMatrix(_cmBg, ColorMatrixFlag.Default, ColorAdjustType.Default);
							// If either image fails to draw, that image is skipped for this frame
							// instead of the exception leaving the paint.
							try
							{
                g.DrawImage(_back, _clientRectangle,0,0,_clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imgAttr);
              }
              catch
              {
                Thread.Sleep(0);
              }
						}
						if ( _front != null )
						{
							Rectangle rect = new Rectangle();
							rect=_clientRectangle;
              imgAttr.SetColorMatrix(_cmFg, ColorMatrixFlag.Default, ColorAdjustType.Default);
              try
              {
                g.DrawImage(_front, rect, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imgAttr);
              }
              catch
              {
                Thread.Sleep(0);
              }
						}

            if (_b_Trial && _recordingmode)
            {
              Font oFont = new Font("Arial", 20);
              SolidBrush sb = new SolidBrush(Color.Red);
              g.DrawString("Photo Slideshow Creator Pro Evaluation Version", oFont, sb, 0, 0);

              sb.Dispose();
              oFont.Dispose();
            }

            //IRANCSAK AZ %SITE SZOVEGEK:
            int iw;
            int ih;

            // Titles are placed against the recording frame size when recording, and otherwise
            // against the visible area of the target Graphics.
            if (_recordingmode)
            {
                iw = irectw;
                ih = irecth;
            }
            else
            {
                iw = (int)g.VisibleClipBounds.Width;
                ih = (int)g.VisibleClipBounds.Height;
            }

            // Only the first title whose time window contains the current second is drawn; the
            // break after drawing ends the search.
            for (int ilist = 0; ilist < List_Text_Titles_This.Count; ilist++)
            {
                TextTitleUnit3 tu = List_Text_Titles_This.ElementAt(ilist);
                // Whole seconds, start inclusive and end exclusive. Start 3 and duration 2 show
                // during seconds 3 and 4 (clock 3000-4999), so a duration of 0 or less never
                // shows.
                int iprocent2 = (istartcurrentms / 1000);

                if (iprocent2 >= tu.i_start_in_seconds && iprocent2 < tu.i_start_in_seconds + tu.i_duration_in_seconds)
                {
                    SolidBrush mysolidbrush = new SolidBrush(tu.colorText);
                    Font oFont = new Font(tu.fontName, tu.ifontSize);

                    SizeF textsize;

                    textsize = g.MeasureString(tu.stext, oFont);

                    int ix, iy;

                    ix = iy = 0;
                    int i_edge = 10;
                    // iposoftext picks a cell in a 3 by 3 grid, read row by row from top-left (0)
                    // to bottom-right (8), with a 10 pixel margin at the edges. Example: a width
                    // of 800 and a text width of 200 give x 300 when centred and x 590 when
                    // right-aligned. Position 8 places the text flush right with no margin, and
                    // any other value leaves it at 0,0.
                    switch (tu.iposoftext)
                    {
                        case 0:
                            ix = iy = i_edge;
                            break;
                        case 1:
                            ix = (int)((iw - textsize.Width) / 2);
                            iy = i_edge;
                            break;
                        case 2:
                            ix = (int)(iw - textsize.Width) - i_edge;
                            iy = i_edge;
                            break;
                        case 3:
                            ix = i_edge;
                            iy = (int)((ih - textsize.Height) / 2);
                            break;
                        case 4:
                            ix = (int)((iw - textsize.Width) / 2);
                            iy = (int)((ih - textsize.Height) / 2);
                            break;
                        case 5:
                            ix = (int)(iw - textsize.Width) - i_edge;
                            iy = (int)((ih - textsize.Height) / 2);
                            break;
                        case 6:
                            ix = i_edge;
                            iy = (int)(ih - textsize.Height) - i_edge;
                            break;
                        case 7:
                            ix = (int)((iw - textsize.Width) / 2);
                            iy = (int)(ih - textsize.Height) - i_edge;
                            break;
                        case 8:
                            ix = (int)((iw - textsize.Width));
                            iy = (int)(ih - textsize.Height) - i_edge;
                            break;
                    }

                    // The optional background box matches the measured text size and sits at the
                    // text's position.
                    if (tu.bPaintBG)
                    {
                        Rectangle rt = new Rectangle(ix, iy, (int)textsize.Width, (int)textsize.Height);
                        SolidBrush mysolidbrush2 = new SolidBrush(tu.colorTextBG);

                        g.FillRectangle(mysolidbrush2, rt);


                        mysolidbrush2.Dispose();
                    }

                    g.DrawString(tu.stext, oFont, mysolidbrush, ix, iy);


                    oFont.Dispose();
                    mysolidbrush.Dispose();
                    break;
                }
            }
            //RANCSAK AZ ANIMACIOKAT:
            for (int ilist = 0; ilist < List_Animation_Titles.Count; ilist++)
            {
                AnimationUnit3 tu = List_Animation_Titles.ElementAt(ilist);
                string sPath = Path.GetDirectoryName(Application.ExecutablePath);
                string sfile = "";
                switch (tu.i_type)
                {
                    case 0:
                        sfile=string.Format("{0}/animation-heart.png",sPath);
                        break;
                    case 1:
                        sfile = string.Format("{0}/animation-gift.png", sPath);
                        break;
                    case 2:
                        sfile = string.Format("{0}/animation-girlanda.png", sPath);
                        break;
                    case 3:
                        sfile = string.Format("{0}/animation-balloon.png", sPath);
                        break;
                }
                Image myimage = Image.FromFile(sfile);
                myimage.Dispose();
            }

            // The scan stops at the first entry whose images are not loaded. Only the first entry
            // active in the current second is animated, and the break after its sprites ends the
            // loop.
            for (int ilist = 0; ilist < List_Animation_Titles.Count; ilist++)
            {
                AnimationUnit3 tu = List_Animation_Titles.ElementAt(ilist);
                if (!tu.b_Loaded_For_Animation_to_Play)
                {
                    break;
                }

                int iprocent2 = (istartcurrentms / 1000);

                if (iprocent2 >= tu.i_start_in_seconds && iprocent2 < tu.i_start_in_seconds + tu.i_duration_in_seconds)
                {
                    for (int ianimation = 0; ianimation < tu.List_Animation_Images.Count; ianimation++)
                    {
                        AnimationPNGUnit aPNU = tu.List_Animation_Images.ElementAt(ianimation);

                        // Each sprite sways one degree per frame between -20 and 20. A step past a
                        // limit is undone and the direction flips, so the limit angle is drawn on
                        // two frames in a row, for example 19, 20, 20, 19.
                        if (aPNU.b_angle_diminishing)
                        {
                            aPNU.iangle--;
                            if (aPNU.iangle < -20)
                            {
                                aPNU.iangle++;
                                aPNU.b_angle_diminishing = false;
                            }
                        }
                        else
                        {
                            aPNU.iangle++;
                            if (aPNU.iangle > 20)
                            {
                                aPNU.iangle--;
                                aPNU.b_angle_diminishing = true;
                            }
                        }

                        // The rotated copy is drawn with y measured up from the bottom (ih - fy),
                        // so a positive f_y_step added to fy each frame moves the sprite upward.
                        // The copy is disposed after drawing.
                        Image src2 = RotateImage2(aPNU.imageAnimation, aPNU.iangle);

                        g.DrawImage(src2, aPNU.ix, ih - aPNU.fy);
                        src2.Dispose();

                        aPNU.fy = aPNU.fy + aPNU.f_y_step;
                        aPNU.iy++;
                    }
                    break;
                }
            }
            imgAttr.Dispose();
            // Counting this frame lets the next Step go ahead, since Step waits for iFrame to
            // reach iFrameNext.
            iFrame = iFrame + 1;

					}
          else if (_finished)
					{
						g.DrawImage(_front, 0, 0);
					}
					else
					{
						g.DrawImage(_back, 0,0);
					}
				}
      }

			/// <summary>
			/// Swaps in both bitmaps and sizes the drawing rectangle to the background, or to the
			/// front when there is no background. Changed is raised after the lock block so the new
			/// size gets painted.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock(_sync)
				{
					_front = newFront;
					_back = newBack;
					if ( _back == null )
					{
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					}
					else
					{
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					}
				}
				RaiseChanged ();
			}
		}

    private partial class SlideLeftTransition : Transition
		{
			/// <summary>
			/// _distance is this effect's own state. The remaining fields mirror those of
			/// FadeTransition by name and type.
			/// </summary>
			private int _distance;
			private System.Drawing.Rectangle _clientRectangle;
			private System.Threading.Timer _timer;
      private bool _b_Trial;
      private int _transitionTime = 0;
      private int _stepTime = 0;
      private int iFrame = 0;
      private int iFrameNext = 1;
      private ColorMatrix _cmBg;
      private float _fade;
      private int istartcurrentms = 0;

      private int irectw = 0;
      private int irecth = 0;
      private int i_play_width2 = 0;
      private int i_play_height2 = 0;

      /// <summary>
      /// Clears this transition's animation entries, as in FadeTransition.
      /// </summary>
      public void EmptyListAnimationTitles()
      {
        List_Animation_Titles.Clear();
      }

		}
	  #endregion

	}
}
