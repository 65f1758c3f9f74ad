/*
 * Declares two private nested classes of the form that hold only public fields, with no
 * constructors or logic: one groups the settings of a text title, the other those of an animation.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using NAudio.Wave;

namespace TransitionsSample
{
	public partial class FormExportVideo :  Form
	{
		private class TextTitleUnit4
		{
			public int i_start_in_seconds;
			public int i_duration_in_seconds;
			public string stext;
			public bool bPaintBG;
			public System.Drawing.Color colorText;
			public int iposoftext;
			public string fontName;
			public int ifontSize;
			public int i_x_start_in_image;
			public int i_x_end_in_image;
			public Color colorTextBG;
		}
		private class AnimationUnit
		{
			public int i_start_in_seconds;
			public int i_duration_in_seconds;
			public int i_x_start_in_image;
			public int i_x_end_in_image;
			public int i_quantity;
			public int i_size;
			public int i_type;
			public bool b_Loaded_For_Animation_to_Play;
			/// <summary>
			/// Has no initializer, so it stays null until assigned.
			/// </summary>
			public LinkedList<AnimationPNGUnit> List_Animation_Images;
		}
	}
}
