/*
 * Builds frame-by-frame transitions of the ucTransitions control from a back image to a front
 * image: a vertical stretch that opens the front image from the centre line, wipes that reveal it
 * in four strips, and image rescaling for a horizontal stretch. Each transition runs its own
 * System.Threading.Timer, whose callback calls Step under the shared _sync lock and advances a
 * millisecond clock used to pick captions. Step derives a reveal distance and a fade for the back
 * image's alpha from _currentStep. Draw paints the faded back image, the revealed front image and
 * at most one caption. The iFrame and iFrameNext counters make each Step wait until the previous
 * step has been drawn, and Finish stops and disposes the timer before the base class finishes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Transitions.Properties;

namespace Transitions {
	public partial class ucTransitions : System.Windows.Forms.UserControl, System.ComponentModel.ICustomTypeDescriptor {

		private partial class SlideStretchHorizontalTransition : Transition{
			/// <summary>
			/// Properly rescales the images.
			/// </summary>
			/// <param name="newFront"></param>
			/// <param name="newBack"></param>
			public override void Resize(Bitmap newFront,Bitmap newBack){
				// The images are swapped under the lock, and the client rectangle is taken from
				// the back image when there is one, otherwise from the front image; with both
				// null, reading _front.Width throws. RaiseChanged is called after the lock is
				// released.
				lock(_sync) {
					_front=newFront;
					_back=newBack;
					if(_back==null){
						_clientRectangle=new Rectangle(0,0,_front.Width,_front.Height);
					}else{
						_clientRectangle=new Rectangle(0,0,_back.Width,_back.Height);
					}//else
				}//lock
				RaiseChanged();
			}//Resize
		}//Transition
		/// <summary>
		/// Shows the front image in a horizontal band centred vertically that grows to full height,
		/// while the back image fades out.
		/// </summary>
		private class SlideStretchVerticalTransition : Transition{

			/// <summary>
			/// Height in pixels of the front image's band: 0 after Start, clamped to the client
			/// height by Step.
			/// </summary>
			int _distance;
			private Rectangle _clientRectangle;
			private System.Threading.Timer _timer;
			/// <summary>
			/// Colour matrix applied to the back image; only Matrix33, the alpha scale, is changed:
			/// 1 at Start, then 1 - _fade.
			/// </summary>
			ColorMatrix _cmBg;
			float _fade;
			bool _b_Trial = false;
			int _transitionTime;
			int _stepTime;
			/// <summary>
			/// iFrame counts frames drawn during the transition, and iFrameNext is the count Step
			/// waits for; starting at 0 and 1 makes the first Step wait for one Draw.
			/// </summary>
			int iFrame = 0, iFrameNext = 0;
			/// <summary>
			/// Running clock in milliseconds, seeded from the caller; Draw divides it by 1000 to
			/// choose captions.
			/// </summary>
			int istartcurrentms;
			/// <summary>
			/// Layout size for captions in recording mode; otherwise the graphics clip bounds are
			/// used.
			/// </summary>
			int irectw, irecth;
			private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This = new System.Collections.Generic.LinkedList<TextTitleUnit3>();

			/// <summary>
			/// Removes nodes one at a time until the caption list is empty.
			/// </summary>
			public void EmptyListTextTitles() {
				while (List_Text_Titles_This.Count>0)
				{ 
					List_Text_Titles_This.RemoveFirst();
				}
			}
			/// <summary>
			/// Builds a new TextTitleUnit3 from the given values and appends it, so the instance
			/// list holds its own entries in caller order.
			/// </summary>
			public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
			{
				TextTitleUnit3 a = new TextTitleUnit3();
				a.i_start_in_seconds = i_start;
				a.i_duration_in_seconds = i_duration;
				a.stext = stext;
				a.bPaintBG = bPaintBG;
				a.colorText = colorText;
				a.iposoftext = ipostext;
				a.fontName = sfontName;
				a.ifontSize = ifontSize;
				a.i_x_start_in_image = ixstart;
				a.i_x_end_in_image = ixend;
				a.colorTextBG =colorTextBG;
				List_Text_Titles_This.AddLast(a);
			} //AddLast
			public SlideStretchVerticalTransition(Bitmap fg,Bitmap bg,Bitmap fgorig,int transitionTime,int slideTime,int stepTime,int currentStep,bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height) : base(fg,bg,fgorig,transitionTime,slideTime,stepTime,currentStep, m_b_trial)
			{
				// Only the case where both images are null is rejected; the message is passed with
				// a null inner exception.
				if(bg==null && fg==null)throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition",(Exception)null);

				// With no background, a blank 32-bit ARGB bitmap of the front image's size becomes
				// the back image, so Draw still has a back image to fade.
				if(bg==null){//combining with nothing, so just fade from opaque to transparent, or vice versa.
					_clientRectangle=new Rectangle(0,0,fg.Width,fg.Height);    //construct a new size because there is no background image
					_back=new Bitmap(_clientRectangle.Width,_clientRectangle.Height, PixelFormat.Format32bppArgb);
				} else {
					// Reading the size of a GDI+ image can throw, for example while another thread
					// uses it; the loop sleeps one second and retries until it succeeds, with no
					// limit.
					while(true) {
						try	{_clientRectangle=new Rectangle(0,0,bg.Width,bg.Height);} //take size from background image
						catch {
							Thread.Sleep(1000);
							continue;
						}
						break;
					}//while
				}
				_cmBg=new ColorMatrix();
				_b_Trial = m_b_trial;
				_transitionTime = transitionTime;
				_stepTime = stepTime;
				iFrame = 0;
				iFrameNext = 1;
				istartcurrentms = icurrentms;
				irectw = recw;
				irecth = rech;
				i_play_width2 = i_play_width;
				i_play_height2 = i_play_height;
				EmptyListTextTitles();
				// Copies every caption in order; ElementAt walks the linked list from its head on
				// each pass.
				for(int i =0; i<List_Text_Titles.Count; i++ )
				{
					TextTitleUnit3 x = List_Text_Titles.ElementAt(i);
					AddLast(x.i_start_in_seconds,x.i_duration_in_seconds,x.stext,x.bPaintBG,x.colorText,x.iposoftext, x.fontName,x.ifontSize,x.i_x_start_in_image,x.i_x_end_in_image,x.colorTextBG);
				}
			}//constructor
			private int i_play_width2;
			private int i_play_height2;

		/// <summary>
		/// Runs on a thread-pool thread. It steps only while transitioning, not finished and not
		/// paused. Any exception from a tick is swallowed, so none escapes onto the pool thread.
		/// </summary>
		private void Timer(object state)
			{
				try {
					lock(_sync) {
						if(_transitioning==true) {	
							if(!_finished && !_paused) {	
								Step();
								if(_recordingmode==true) {
									// The clock advances on every unpaused tick, even when Step
									// returned early waiting for a Draw. In recording mode it
									// advances by the fSpeedFactor setting; otherwise it advances
									// by _stepTime milliseconds.
									istartcurrentms=istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
								}
								else {
									istartcurrentms=istartcurrentms + _stepTime;
								}
							}
						}//if
					}//lock
				}//try
				catch {}
			}
			/// <summary>
			/// Recording mode ticks every millisecond; otherwise the first tick and each later one
			/// come _stepTime milliseconds apart. The timer is created inside the lock, and its
			/// callback takes the same lock, so the first tick waits until the reset below is done.
			/// </summary>
			public override void Start()
			{
				lock(_sync) {
					if(_recordingmode==true) {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,1,1);
					}
					else {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,_stepTime,_stepTime);
					}
					_cmBg.Matrix33=1;
					_distance=0;
				}
				base.Start();
			}//Start

			/// <summary>
			/// Called from Timer while _sync is already held; C# locks are re-entrant, so the
			/// nested lock does not block.
			/// </summary>
			public override void Step()
			{
				lock(_sync)	{
					// Returns without changes until Draw has advanced iFrame to iFrameNext, so
					// steps never outrun drawn frames.
					if (iFrame < iFrameNext) 
					{
						//the last step has not been drawn yet
						return;
					}

					iFrameNext++;
					// Integer division picks the last step: with _transitionTime 1000 and
					// _stepTime 50, this fires when iFrameNext reaches 20, and _currentStep
					// becomes 1050, which clamps both distance and fade to full. A _stepTime of 0
					// makes the division throw. If _stepTime exceeds _transitionTime, the quotient
					// is 0, which iFrameNext never equals.
					if (iFrameNext == _transitionTime/_stepTime)
					{
						_currentStep =_transitionTime;
					}
					_currentStep +=_stepTime;
					// For example, a height of 600, _currentStep 300 and _transitionTime 1000 give
					// a distance of 180, a fade of 0.3 and a back alpha of 0.7.
					_distance=Math.Min(_clientRectangle.Height*_currentStep/_transitionTime,_clientRectangle.Height);
					_fade=Math.Min(1.0f,(float)_currentStep/(float)_transitionTime);

					_cmBg.Matrix33=1-_fade;
				}
				// A one-shot flag: the first step after it is set pauses the transition, and Timer
				// then stops stepping until _paused is cleared.
				if(m_b_Pause_After_First_Step == true) 
				{
					m_b_Pause_After_First_Step = false;
					_paused = true;
				}
				base.Step();
			}//Step

			/// <summary>
			/// Change to Infinite stops further callbacks before the timer is disposed. The timer
			/// is nulled under the lock, so a second Finish skips this block.
			/// </summary>
			public override void Finish()
			{
				lock(_sync) {
					if(_timer!=null) {
						_timer.Change(Timeout.Infinite,Timeout.Infinite);
						_timer.Dispose();			
						_timer=null;
					}
				}
				base.Finish();
			}//Finish

			public override void Draw(Graphics g)
			{
				lock(_sync)	{
					if(_transitioning==true){
						// When not recording, pending window messages are pumped while _sync is
						// held.
						if(!_recordingmode) Application.DoEvents();
						// r is the whole source image; d becomes the destination band for the
						// front image.
						Rectangle r=_clientRectangle, d=_clientRectangle;
						ImageAttributes backAttributes=new ImageAttributes();

						if(_back!=null){
							backAttributes.SetColorMatrix(_cmBg);
							// The back image is scaled into the client rectangle with the faded
							// alpha; drawing errors are swallowed.
							try{g.DrawImage(_back, _clientRectangle,0,0,_clientRectangle.Width,_clientRectangle.Height,GraphicsUnit.Pixel,backAttributes);}
							catch {Thread.Sleep(0);}
						}//if
						backAttributes.Dispose();
						// The band is centred: a height of 600 and a distance of 180 give d.Y 210
						// and height 180. The whole front image is squeezed into the band, so it
						// stretches open from the middle.
						d.Y=_clientRectangle.Height/2 - _distance/2;
						d.Height=_distance;
						if(_front!=null)
						{
							try{g.DrawImage(_front, d,r,GraphicsUnit.Pixel);}
							catch {Thread.Sleep(0);}
						}
						//WRITE THE TEXT
						if (_b_Trial == true && _recordingmode==true)
						{
							Font font1 = new Font("Arial",20);
							SolidBrush fontbrush1 = new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version",font1, fontbrush1, 0, 0);
							fontbrush1.Dispose();
							font1.Dispose();
						} //Trial Version
						// Captions are tested in list order, and the first match is drawn before
						// the loop breaks, so at most one caption appears per frame.
						for (int i =0; i<List_Text_Titles_This.Count;i++)
						{
							TextTitleUnit3 a = List_Text_Titles_This.ElementAt(i);
							int isec = istartcurrentms/1000;
							// The window is in whole seconds, the start included. A caption
							// starting at 5 for 3 seconds shows while the clock reads 5, 6 or 7.
							if(isec>=a.i_start_in_seconds && isec<a.i_start_in_seconds+a.i_duration_in_seconds) 
							{
								SolidBrush fontbrush = new SolidBrush(a.colorText);
								Font font = new Font(a.fontName,a.ifontSize);
								SizeF size = g.MeasureString(a.stext,font);
								int ix,iy;
								ix=iy=0;
								int space = 10;
								int irectangleclientwidth;
								int irectangleclientheight;
								// Recording mode lays text out in the recorded size; otherwise it
								// uses the visible clip area of the target.
								if(_recordingmode == true) {
									irectangleclientwidth=irectw;
									irectangleclientheight=irecth;
								}
								else {
									//Set position
									irectangleclientwidth = (int)g.VisibleClipBounds.Width;
									irectangleclientheight = (int)g.VisibleClipBounds.Height;
								}
								// Text is placed with a 10-pixel margin, for example a width of
								// 800 and text 200 wide give ix 300 for case 4. Case 8 sits flush
								// against the right edge, and a value outside 0 to 8 leaves the
								// text at 0,0.
								switch(a.iposoftext)
								{
								case 0: //TopLeft
									ix =iy = space;
									break;
								case 1:  //TopMiddle
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = space;
									break;
								case 2:  //TopRight
									ix = (int)(irectangleclientwidth - size.Width)- space;
									iy = space;
									break;
								case 3: //MiddleLeft 	
									ix = space;
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 4: //Centrum
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 5: //MiddleRight	
									ix = (int)(irectangleclientwidth - size.Width) - space;
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 6: //BottomLeft
									ix = space;
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								case 7: //BottomMiddle
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								case 8: //BottomRight
									ix = (int)(irectangleclientwidth - size.Width);
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								} //switch
								// The backing rectangle has exactly the measured text size at the
								// text's position.
								if(a.bPaintBG==true)
								{
									Rectangle r1 = new Rectangle(ix,iy,(int)size.Width,(int)size.Height);
									SolidBrush fontbrushbg = new SolidBrush(a.colorTextBG);
									g.FillRectangle(fontbrushbg, r1);
									fontbrushbg.Dispose();
								} //draw on background too
								g.DrawString(a.stext,font,fontbrush,ix,iy);
								font.Dispose();
								fontbrush.Dispose();
								break;
							}
						}

						// Marks this frame as drawn, which lets the next Step proceed; only the
						// transitioning branch counts frames.
						iFrame++;
						return;
					}else {
						// Outside a transition, the front or back image is drawn unscaled at the
						// origin, depending on whether the transition has finished.
						if(_finished)
						{
							if(_front!=null) g.DrawImage(_front,0,0);
						}
						else {
							g.DrawImage(_back,0,0);
						}
					}
				}
			}

			/// <summary>
			/// Properly rescales the images.
			/// </summary>
			/// <param name="newFront"></param>
			/// <param name="newBack"></param>
			public override void Resize(Bitmap newFront,Bitmap newBack){
				// The client rectangle follows the new back image, or the front image when there
				// is no back image.
				lock(_sync) {
					_front=newFront;
					_back=newBack;
					if(_back==null){
						_clientRectangle=new Rectangle(0,0,_front.Width,_front.Height);
					}else{
						_clientRectangle=new Rectangle(0,0,_back.Width,_back.Height);
					}//else
				}//lock
				RaiseChanged();
			}//Resize
		}//Transition

		/// <summary>
		/// Reveals the front image in four vertical strips, each growing rightward from its own
		/// left edge to a quarter of the width, while the back image fades out.
		/// </summary>
		private class SlideWipeHorizontalTransition : Transition{
			int _distance;
			private Rectangle _clientRectangle;
			private System.Threading.Timer _timer;
			ColorMatrix _cmBg;
			float _fade;
			bool _b_Trial = false;
			int _transitionTime;
			int _stepTime;
			int iFrame = 0, iFrameNext = 0;
			int istartcurrentms;
			int irectw, irecth;
			/// <summary>
			/// Six slots are allocated, but only the first four strips are filled and drawn.
			/// </summary>
			private Rectangle[] _blackRectangle=new Rectangle[6];
			private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This = new System.Collections.Generic.LinkedList<TextTitleUnit3>();
			public void EmptyListTextTitles() {
				while (List_Text_Titles_This.Count>0)
				{ 
					List_Text_Titles_This.RemoveFirst();
				}
			}
			public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
			{
				TextTitleUnit3 a = new TextTitleUnit3();
				a.i_start_in_seconds = i_start;
				a.i_duration_in_seconds = i_duration;
				a.stext = stext;
				a.bPaintBG = bPaintBG;
				a.colorText = colorText;
				a.iposoftext = ipostext;
				a.fontName = sfontName;
				a.ifontSize = ifontSize;
				a.i_x_start_in_image = ixstart;
				a.i_x_end_in_image = ixend;
				a.colorTextBG =colorTextBG;
				List_Text_Titles_This.AddLast(a);
			} //AddLast
			public SlideWipeHorizontalTransition(Bitmap fg,Bitmap bg,Bitmap fgorig,int transitionTime,int slideTime,int stepTime,int currentStep,bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height) : base(fg,bg,fgorig,transitionTime,slideTime,stepTime,currentStep, m_b_trial){
				if(bg==null && fg==null)throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition",(Exception)null);

				if(bg==null){//combining with nothing, so just fade from opaque to transparent, or vice versa.
					_clientRectangle=new Rectangle(0,0,fg.Width,fg.Height);    //construct a new size because there is no background image
					_back=new Bitmap(_clientRectangle.Width,_clientRectangle.Height, PixelFormat.Format32bppArgb);
				} else {
					while(true) {
						try	{_clientRectangle=new Rectangle(0,0,bg.Width,bg.Height);} //take size from background image
						catch {
							Thread.Sleep(1000);
							continue;
						}
						break;
					}//while
				}
				// A width of 800 gives strips 200 wide at X 0, 200, 400 and 600; with a width of
				// 801, the last column lies in no strip.
				int quadwidth= _clientRectangle.Width/4;
				int i;int x=0;
				for(i=0;i<4;i++){
					_blackRectangle[i].X = x;
					_blackRectangle[i].Width = quadwidth;
					_blackRectangle[i].Y = 0;
					_blackRectangle[i].Height = _clientRectangle.Height;
					x=x+quadwidth;
				}
				_cmBg=new ColorMatrix();
				_b_Trial = m_b_trial;
				_transitionTime = transitionTime;
				_stepTime = stepTime;
				iFrame = 0;
				iFrameNext = 1;
				istartcurrentms = icurrentms;
				irectw = recw;
				irecth = rech;
				i_play_width2 = i_play_width;
				i_play_height2 = i_play_height;
				EmptyListTextTitles();
				for(int j =0; j<List_Text_Titles.Count; j++ )
				{
					TextTitleUnit3 x2 = List_Text_Titles.ElementAt(j);
					AddLast(x2.i_start_in_seconds,x2.i_duration_in_seconds,x2.stext,x2.bPaintBG,x2.colorText,x2.iposoftext, x2.fontName, x2.ifontSize,x2.i_x_start_in_image,x2.i_x_end_in_image,x2.colorTextBG);
				}
			}//constructor
			private int i_play_width2;
			private int i_play_height2;

			/// <summary>
			/// This has the same tick rules as the stretch transition: step only when unpaused, and
			/// advance the caption clock by fSpeedFactor or _stepTime.
			/// </summary>
			private void Timer(object state)
			{
				try {
					lock(_sync) {
						if(_transitioning==true) {	
							if(!_finished && !_paused) {	
								Step();
								if(_recordingmode==true) {
									istartcurrentms=istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
								}
								else {
									istartcurrentms=istartcurrentms + _stepTime;
								}
							}
						}//if
					}//lock
				}//try
				catch {}
			}
			/// <summary>
			/// The reveal distance and back alpha are reset under the lock before the base start.
			/// </summary>
			public override void Start()
			{
				lock(_sync) {
					if(_recordingmode==true) {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,1,1);
					}
					else {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,_stepTime,_stepTime);
					}
					_distance=0;
					_cmBg.Matrix33=1;
				}
				base.Start();
			}//Start

			public override void Step()
			{
				lock(_sync)	{
					// Waits for Draw to catch up, just like the stretch transition.
					if (iFrame < iFrameNext) 
					{
						//the last step has not been drawn yet
						return;
					}

					iFrameNext++;
					if (iFrameNext == _transitionTime/_stepTime)
					{
						_currentStep =_transitionTime;
					}
					_currentStep +=_stepTime;
					// The reveal distance is measured against the width: a width of 800,
					// _currentStep 500 and _transitionTime 1000 give a distance of 400, and so
					// strips 100 wide.
					_distance=Math.Min(_clientRectangle.Width*_currentStep/_transitionTime,_clientRectangle.Width);
					_fade=Math.Min(1.0f,(float)_currentStep/(float)_transitionTime);

					_cmBg.Matrix33=1-_fade;
				}
				if(m_b_Pause_After_First_Step == true) 
				{
					m_b_Pause_After_First_Step = false;
					_paused = true;
				}
				base.Step();
			}//Step

			/// <summary>
			/// Stops callbacks, then disposes and clears the timer once.
			/// </summary>
			public override void Finish()
			{
				lock(_sync) {
					if(_timer!=null) {
						_timer.Change(Timeout.Infinite,Timeout.Infinite);
						_timer.Dispose();			
						_timer=null;
					}	
				}
				base.Finish();
			}//Finish

			public override void Draw(Graphics g)
			{
				lock(_sync)	{
					if(_transitioning==true){
						if(!_recordingmode) Application.DoEvents();
						// r is unused below; each strip supplies its own rectangle.
						Rectangle r=_clientRectangle;

						if(_back!=null){
							ImageAttributes backAttributes=new ImageAttributes();
							backAttributes.SetColorMatrix(_cmBg);
							try{g.DrawImage(_back, _clientRectangle,0,0,_clientRectangle.Width,_clientRectangle.Height,GraphicsUnit.Pixel,backAttributes); }
							catch {Thread.Sleep(0);}
							backAttributes.Dispose();
						}//if
						if(_front!=null)
						{
							int i;Rectangle r2;
							for(i=0;i<4;i++){
								r2=default(Rectangle);
								r2 = _blackRectangle[i];
								// The strip is used as both source and destination, so the front
								// pixels stay in place and are uncovered, not scaled.
								r2.Width =_distance/4;
								try{g.DrawImage(_front, r2,r2,GraphicsUnit.Pixel);}
								catch {Thread.Sleep(0);}
							}
						}
						//WRITE THE TEXT
						if (_b_Trial == true && _recordingmode==true)
						{
							Font font1 = new Font("Arial",20);
							SolidBrush fontbrush1 = new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version",font1, fontbrush1, 0, 0);
							fontbrush1.Dispose();
							font1.Dispose();
						} //Trial Version
						// This uses the same caption window and layout as the stretch transition,
						// again drawing only the first matching caption.
						for (int i =0; i<List_Text_Titles_This.Count;i++)
						{
							TextTitleUnit3 a = List_Text_Titles_This.ElementAt(i);
							int isec = istartcurrentms/1000;
							if(isec>=a.i_start_in_seconds && isec<a.i_start_in_seconds+a.i_duration_in_seconds) 
							{
								SolidBrush fontbrush = new SolidBrush(a.colorText);
								Font font = new Font(a.fontName,a.ifontSize);
								SizeF size = g.MeasureString(a.stext,font);
								int ix,iy;
								ix=iy=0;
								int space = 10;
								int irectangleclientwidth;
								int irectangleclientheight;
								if(_recordingmode == true) {
									irectangleclientwidth=irectw;
									irectangleclientheight=irecth;
								}
								else {
									//Set position
									irectangleclientwidth = (int)g.VisibleClipBounds.Width;
									irectangleclientheight = (int)g.VisibleClipBounds.Height;
								}
								switch(a.iposoftext)
								{
								case 0: //TopLeft
									ix =iy = space;
									break;
								case 1:  //TopMiddle
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = space;
									break;
								case 2:  //TopRight
									ix = (int)(irectangleclientwidth - size.Width)- space;
									iy = space;
									break;
								case 3: //MiddleLeft 	
									ix = space;
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 4: //Centrum
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 5: //MiddleRight	
									ix = (int)(irectangleclientwidth - size.Width) - space;
									iy = (int)((irectangleclientheight - size.Height)/2);
									break;
								case 6: //BottomLeft
									ix = space;
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								case 7: //BottomMiddle
									ix = (int)((irectangleclientwidth - size.Width)/2);
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								case 8: //BottomRight
									ix = (int)(irectangleclientwidth - size.Width);
									iy = (int)(irectangleclientheight - size.Height) - space;
									break;
								} //switch
								if(a.bPaintBG==true)
								{
									Rectangle r1 = new Rectangle(ix,iy,(int)size.Width,(int)size.Height);
									SolidBrush fontbrushbg = new SolidBrush(a.colorTextBG);
									g.FillRectangle(fontbrushbg, r1);
									fontbrushbg.Dispose();
								} //draw on background too
								g.DrawString(a.stext,font,fontbrush,ix,iy);
								font.Dispose();
								fontbrush.Dispose();
								break;
							}
						}
						// Counting the drawn frame releases the next Step.
						iFrame++;
						return;
					}else {
						// After the transition, the whole front image is drawn at the origin;
						// before it, the back image is drawn.
						if(_finished)
						{
							g.DrawImage(_front,0,0);
						}
						else {
							g.DrawImage(_back,0,0);
						}
					}
				}
			}

			/// <summary>
			/// Properly rescales the images.
			/// </summary>
			/// <param name="newFront"></param>
			/// <param name="newBack"></param>
			public override void Resize(Bitmap newFront,Bitmap newBack){
				// Only the images and client rectangle change; the strip rectangles keep the size
				// set by the constructor.
				lock(_sync) {
					_front=newFront;
					_back=newBack;
					if(_back==null){
						_clientRectangle=new Rectangle(0,0,_front.Width,_front.Height);
					}else{
						_clientRectangle=new Rectangle(0,0,_back.Width,_back.Height);
					}//else
				}//lock
				RaiseChanged();
			}//Resize
		}//Transition
		private partial class SlideWipeVerticalTransition : Transition{
			int _distance;
			private Rectangle _clientRectangle;
			private System.Threading.Timer _timer;
			ColorMatrix _cmBg;
			float _fade;
			bool _b_Trial = false;
			int _transitionTime;
			int _stepTime;
			int iFrame = 0, iFrameNext = 0;
			int istartcurrentms;
			int irectw, irecth;
			/// <summary>
			/// Only four of the six slots are filled.
			/// </summary>
			private Rectangle[] _blackRectangle=new Rectangle[6];
			private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This = new System.Collections.Generic.LinkedList<TextTitleUnit3>();
			public void EmptyListTextTitles() {
				while (List_Text_Titles_This.Count>0)
				{ 
					List_Text_Titles_This.RemoveFirst();
				}
			}
			public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
			{
				TextTitleUnit3 a = new TextTitleUnit3();
				a.i_start_in_seconds = i_start;
				a.i_duration_in_seconds = i_duration;
				a.stext = stext;
				a.bPaintBG = bPaintBG;
				a.colorText = colorText;
				a.iposoftext = ipostext;
				a.fontName = sfontName;
				a.ifontSize = ifontSize;
				a.i_x_start_in_image = ixstart;
				a.i_x_end_in_image = ixend;
				a.colorTextBG =colorTextBG;
				List_Text_Titles_This.AddLast(a);
			} //AddLast
			public SlideWipeVerticalTransition(Bitmap fg,Bitmap bg,Bitmap fgorig,int transitionTime,int slideTime,int stepTime,int currentStep,bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height) : base(fg,bg,fgorig,transitionTime,slideTime,stepTime,currentStep, m_b_trial){
				if(bg==null && fg==null)throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition",(Exception)null);

				if(bg==null){//combining with nothing, so just fade from opaque to transparent, or vice versa.
					_clientRectangle=new Rectangle(0,0,fg.Width,fg.Height);    //construct a new size because there is no background image
					_back=new Bitmap(_clientRectangle.Width,_clientRectangle.Height, PixelFormat.Format32bppArgb);
				} else {
					while(true) {
						try	{_clientRectangle=new Rectangle(0,0,bg.Width,bg.Height);} //take size from background image
						catch {
							Thread.Sleep(1000);
							continue;
						}
						break;
					}//while
				}
				// The variable x holds the Y offset here: a height of 600 gives bands 150 high at
				// Y 0, 150, 300 and 450.
				int quadheight= _clientRectangle.Height/4;
				int i;int x=0;
				for(i=0;i<4;i++){
					_blackRectangle[i].Y = x;
					_blackRectangle[i].Height = quadheight;
					_blackRectangle[i].X = 0;
					_blackRectangle[i].Width = _clientRectangle.Width;
					x=x+quadheight;
				}
				_cmBg=new ColorMatrix();
				_b_Trial = m_b_trial;
				_transitionTime = transitionTime;
				_stepTime = stepTime;
				iFrame = 0;
				iFrameNext = 1;
				istartcurrentms = icurrentms;
				irectw = recw;
				irecth = rech;
				i_play_width2 = i_play_width;
				i_play_height2 = i_play_height;
				EmptyListTextTitles();
				for(int j =0; j<List_Text_Titles.Count; j++ )
				{
					TextTitleUnit3 x2 = List_Text_Titles.ElementAt(j);
					AddLast(x2.i_start_in_seconds,x2.i_duration_in_seconds,x2.stext,x2.bPaintBG,x2.colorText,x2.iposoftext, x2.fontName, x2.ifontSize, x2.i_x_start_in_image,x2.i_x_end_in_image,x2.colorTextBG);
				}
			}//constructor
			private int i_play_width2;
			private int i_play_height2;

			/// <summary>
			/// Steps under _sync on each unpaused tick and advances the caption clock.
			/// </summary>
			private void Timer(object state)
			{
				try {
					lock(_sync) {
						if(_transitioning==true) {	
							if(!_finished && !_paused) {	
								Step();
								if(_recordingmode==true) {
									istartcurrentms=istartcurrentms + Transitions.Properties.Settings.Default.fSpeedFactor;
								}
								else {
									istartcurrentms=istartcurrentms + _stepTime;
								}
							}
						}//if
					}//lock
				}//try
				catch {}
			}
			/// <summary>
			/// A 1 ms period in recording mode, otherwise _stepTime, then distance and alpha are
			/// reset.
			/// </summary>
			public override void Start()
			{
				lock(_sync) {
					if(_recordingmode==true) {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,1,1);
					}
					else {
						_timer=new System.Threading.Timer(new TimerCallback(Timer),this,_stepTime,_stepTime);
					}
					_distance=0;
					_cmBg.Matrix33=1;
				}
				base.Start();
			}//Start

			public override void Step()
			{
				lock(_sync)	{
					// No step happens until the previous one has been drawn.
					if (iFrame < iFrameNext) 
					{
						//the last step has not been drawn yet
						return;
					}

					iFrameNext++;
					if (iFrameNext == _transitionTime/_stepTime)
					{
						_currentStep =_transitionTime;
					}
					_currentStep +=_stepTime;
					// The distance is computed from the client width with the same formula as the
					// horizontal wipe, clamped to the width.
					_distance=Math.Min(_clientRectangle.Width*_currentStep/_transitionTime,_clientRectangle.Width);
					_fade=Math.Min(1.0f,(float)_currentStep/(float)_transitionTime);

					_cmBg.Matrix33=1-_fade;
				}
				if(m_b_Pause_After_First_Step == true) 
				{
					m_b_Pause_After_First_Step = false;
					_paused = true;
				}
				base.Step();
			}//Step

			/// <summary>
			/// Callbacks are halted before the timer is disposed and cleared.
			/// </summary>
			public override void Finish()
			{
				lock(_sync) {
					if(_timer!=null) {
						_timer.Change(Timeout.Infinite,Timeout.Infinite);
						_timer.Dispose();			
						_timer=null;
					}
				}
				base.Finish();
			}//Finish
		}//Transition
	}//class
}//namespace
