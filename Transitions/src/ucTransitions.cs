/*
 * Builds and runs the animated changes between two slide bitmaps for ucTransitions. Two static
 * factories turn a TransitionEffects value into a concrete Transition subclass, handing it the
 * front and back bitmaps, timing values and text titles, and fall back to NoTransition for any
 * effect they do not list. The base Transition keeps its running and finished flags behind one
 * lock object and raises Changed on each step and Finished at the end, sending each handler to its
 * control's thread when that is needed. FadeTransition drives itself from a thread-pool timer
 * whose ticks advance a millisecond counter and call Step, which moves two colour-matrix alpha
 * values toward the front image until the step count reaches the transition time. Callers create a
 * transition, subscribe to its events and call Start; Stop, or reaching the end, runs Finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Transitions
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {

        #region sub-class Transition
        abstract partial class Transition
        {
            /// <summary>
            /// Maps an effect to its Transition subclass and returns it unstarted. It uses the same
            /// effect-to-class mapping as CreateTransition. Only the Fade case receives the
            /// animation list, and an effect not listed gets a NoTransition showing just the front
            /// bitmap.
            /// </summary>
            public static Transition CreateTransitionPaused(TransitionEffects effect, Bitmap front, Bitmap back,Bitmap frontorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int istartsecond, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int recth, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
            {
                // Each case forwards the bitmaps, timing values, title list and the rectangle and
                // play sizes unchanged, except where a case adjusts them itself.
                switch (effect)
                {
                    case TransitionEffects.ZoomIn:
                        return new ZoomInTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.ZoomOut:
                        return new ZoomOutTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.Fade:
                        // FadeTransition is the only effect here that takes the animation units,
                        // and it copies them into its own list.
                        return new FadeTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
                    case TransitionEffects.Dissolve:
                        return new DissolveTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideDown:
                        return new SlideDownTransition(front, back,frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWhiteFlash:
                        return new SlideWhiteFlashTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideUp:
                        return new SlideUpTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRight:
                        return new SlideRightTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideLeft:
                        return new SlideLeftTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideTopLeftToBottomRight:
                        return new SlideTopLeftToBottomRightTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideTopRightToBottomLeft:
                        return new SlideTopRightToBottomLeftTransition(front, back, frontorig,slideTime,transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBottomLeftToTopRight:
                        return new SlideBottomLeftToTopRightTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBottomRightToTopLeft:
                        return new SlideBottomRightToTopLeftTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideStretchHorizontal:
                        return new SlideStretchHorizontalTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideStretchVertical:
                        return new SlideStretchVerticalTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeHorizontal:
                        return new SlideWipeHorizontalTransition(front, back,frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeVertical:
                        return new SlideWipeVerticalTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeByBlock:
                        return new SlideWipeByBlockTransition(front, back, frontorig,slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeRotationClockwise:
                        return new SlideWipeRotationClockwiseTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeRotationClockunwise:
                        return new SlideWipeRotationClockunwiseTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateSpiralling:
                        return new SlideRotateSpirallingTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockwiseAxisX:
                        return new SlideRotateClockwiseAxisXTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockunwiseAxisX:
                        return new SlideRotateClockunwiseAxisXTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockwiseAxisY:
                        return new SlideRotateClockwiseAxisYTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockunwiseAxisY:
                        return new SlideRotateClockunwiseAxisYTransition(front, back, frontorig, slideTime, transitionTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideForwardZAxis:
                        return new SlideForwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBackwardZAxis:
                        return new SlideBackwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.FlipLeftRight:
                        // The flip effect receives five times the step time, so it gets one step
                        // for every five of the other effects. For example, 40 ms becomes 200 ms.
                        return new FlipLeftRightTransition(front, back, frontorig, transitionTime, slideTime, 5 * stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    default:
                        // Every effect without a case falls through to here. Its NoTransition
                        // finishes as soon as it is started.
                        return new NoTransition(front);
                }
            }

            /// <summary>
            /// Maps an effect to its Transition subclass and returns it unstarted, passing
            /// transitionTime before slideTime for every effect. Only Fade receives the animation
            /// list, and an unlisted effect falls back to a NoTransition of the front bitmap.
            /// </summary>
            public static Transition CreateTransition(TransitionEffects effect, Bitmap front, Bitmap back, Bitmap frontorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,int istartsecond, LinkedList<TextTitleUnit3> List_Text_Titles,  int recw, int recth, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
            {
                istartsecond.ToString();
                switch (effect)
                {
                    case TransitionEffects.ZoomIn:
                        return new ZoomInTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.ZoomOut:
                        return new ZoomOutTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.Fade:
                        // Only the fade transition takes the animation units, and it copies them
                        // into a list of its own.
                        return new FadeTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height, List_Animation_Titles_Orig);
                    case TransitionEffects.Dissolve:
                        return new DissolveTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideDown:
                        return new SlideDownTransition(front, back,frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWhiteFlash:
                        return new SlideWhiteFlashTransition(front, back,frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideUp:
                        return new SlideUpTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRight:
                        return new SlideRightTransition(front, back,frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideLeft:
                        return new SlideLeftTransition(front, back,frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideTopLeftToBottomRight:
                        return new SlideTopLeftToBottomRightTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideTopRightToBottomLeft:
                        return new SlideTopRightToBottomLeftTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBottomLeftToTopRight:
                        return new SlideBottomLeftToTopRightTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBottomRightToTopLeft:
                        return new SlideBottomRightToTopLeftTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideStretchHorizontal:
                        return new SlideStretchHorizontalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideStretchVertical:
                        return new SlideStretchVerticalTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeHorizontal:
                        return new SlideWipeHorizontalTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeVertical:
                        return new SlideWipeVerticalTransition(front, back, frontorig,transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles,  recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeByBlock:
                        return new SlideWipeByBlockTransition(front, back,frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeRotationClockwise:
                        return new SlideWipeRotationClockwiseTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideWipeRotationClockunwise:
                        return new SlideWipeRotationClockunwiseTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateSpiralling:
                        return new SlideRotateSpirallingTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockwiseAxisX:
                        return new SlideRotateClockwiseAxisXTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockunwiseAxisX:
                        return new SlideRotateClockunwiseAxisXTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockwiseAxisY:
                        return new SlideRotateClockwiseAxisYTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideRotateClockunwiseAxisY:
                        return new SlideRotateClockunwiseAxisYTransition(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideForwardZAxis:
                        return new SlideForwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.SlideBackwardZAxis:
                        return new SlideBackwardZAxis(front, back, frontorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    case TransitionEffects.FlipLeftRight:
                        // As in the paused factory, the flip effect's step time is multiplied by
                        // five.
                        return new FlipLeftRightTransition(front, back, frontorig, transitionTime, slideTime, 5 * stepTime, currentStep, m_b_trial, istartsecond, List_Text_Titles, recw, recth, i_play_width, i_play_height);
                    default:
                        // This is the fallback for any effect value without a case above.
                        return new NoTransition(front);
                }
            }

            /// <summary>
            /// Stores the bitmaps and timing values that every subclass shares. A new transition
            /// starts neither transitioning nor finished, and it gets its own lock object, so each
            /// instance guards only its own state.
            /// </summary>
            public Transition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial)
            {
                _back = bg; _front = fg; _frontorig = fg;
                // Base Step compares _currentStep against q. A transition therefore ends once its
                // step counter reaches this transitionTime value.
                q = transitionTime;
                _slideTime = slideTime;
                r = stepTime;
                // _currentStep starts at the caller's value rather than at zero, so a transition
                // can begin partway through. For example, 500 of 1000 ms starts half done.
                _currentStep = currentStep;
                _transitioning = false;
                _finished = false;
                // This lock object guards the flags and the step counter. Properties and
                // subclasses take it before they read or write that state.
                _sync = new object();
            }

            /// <summary>
            /// Marks the transition as running and then raises Changed once, so subscribers can
            /// draw the first frame.
            /// </summary>
            public virtual void Start()
            {
                lock (_sync) { _transitioning = true; }
                // Changed is raised after the lock is released, so a handler that reads
                // IsTransitioning does not wait on this lock.
                RaiseChanged();
            }

            /// <summary>
            /// Stopping does not reset anything. It takes the same path as a natural end, so
            /// Finished is still raised.
            /// </summary>
            public virtual void Stop() { Finish(); }

            /// <summary>
            /// Ends the transition once the step counter has reached q. Otherwise it raises Changed
            /// so subscribers redraw. Subclasses advance _currentStep before they call this.
            /// </summary>
            public virtual void Step()
            {
                lock (_sync)
                {
                    // When the counter reaches or passes q, this call runs the virtual Finish, so
                    // a subclass override such as the fade's timer shutdown runs from here.
                    if (_currentStep >= q) { Finish(); return; }
                    // Unlike Start and Finish, this raises Changed while the lock is still held. A
                    // synchronous handler therefore runs inside the lock.
                    RaiseChanged();
                }
            }

            /// <summary>
            /// Clears the running flag and sets the finished flag together under the lock, then
            /// notifies subscribers. Each call raises Finished again, because nothing here checks
            /// whether the transition has already finished.
            /// </summary>
            public virtual void Finish()
            {
                lock (_sync)
                {
                    _transitioning = false;
                    _finished = true;
                }
                // Finished is raised outside the lock, so a handler can query the state or start
                // another transition without holding this one's lock.
                RaiseFinished();
            }

            /// <summary>
            /// Reads the flag under the lock so a caller on another thread sees the value last
            /// written by the timer thread.
            /// </summary>
            public virtual bool IsTransitioning
            {
                get { bool b; lock (_sync) { b = _transitioning; } return b; }
            }

            public virtual bool IsFinished
            {
                get { bool b; lock (_sync) { b = _finished; } return b; }
            }

            /// <summary>
            /// Calls each Changed subscriber with this transition as the sender. A subscriber whose
            /// target is an ISynchronizeInvoke, such as a WinForms control, that needs a thread
            /// switch is queued onto its own thread. Any other subscriber runs at once on the
            /// calling thread.
            /// </summary>
            protected virtual void RaiseChanged()
            {
                if (Changed != null)
                {
                    // Handlers are walked one by one because each may belong to a different target
                    // and thread.
                    foreach (Delegate d in Changed.GetInvocationList())
                    {
                        System.ComponentModel.ISynchronizeInvoke si = d.Target as System.ComponentModel.ISynchronizeInvoke;
                        // InvokeRequired is true when the calling thread, for example the fade
                        // timer's pool thread, is not the thread that owns the control.
                        if (si != null && si.InvokeRequired)
                        {
                            // BeginInvoke queues the call and returns at once. The handler runs
                            // later on the control's thread, after this method has returned.
                            si.BeginInvoke(d, new object[] { this, EventArgs.Empty });
                        }
                        else
                        {
                            // The handler runs on the caller's thread. An exception it throws
                            // comes back from DynamicInvoke wrapped in a
                            // TargetInvocationException.
                            d.DynamicInvoke(new object[] { this, EventArgs.Empty });
                        }
                    }
                }
            }

            /// <summary>
            /// Same dispatch as RaiseChanged, applied to Finished subscribers.
            /// </summary>
            protected virtual void RaiseFinished()
            {
                if (Finished != null)
                {
                    foreach (Delegate d in Finished.GetInvocationList())
                    {
                        System.ComponentModel.ISynchronizeInvoke si = d.Target as System.ComponentModel.ISynchronizeInvoke;
                        if (si != null && si.InvokeRequired)
                        {
                            si.BeginInvoke(d, new object[] { this, EventArgs.Empty });
                        }
                        else
                        {
                            d.DynamicInvoke(new object[] { this, EventArgs.Empty });
                        }
                    }
                }
            }

            /// <summary>
            /// Changed is raised by Start and by each Step that does not end the transition.
            /// Finished is raised by each call to Finish.
            /// </summary>
            public event EventHandler Changed;
            public event EventHandler Finished;
        }
        #endregion

        /// <summary>
        /// Shows the front bitmap unchanged and completes at once. It is the factories' result for
        /// effects they do not handle.
        /// </summary>
        private class NoTransition : Transition
        {
            /// <summary>
            /// Passes no back bitmap and zero for every time value. Nothing ever steps this
            /// transition.
            /// </summary>
            public NoTransition(Bitmap img)
                : base(img, null, null, 0, 0,  0, 0, true)
            {

            }

            /// <summary>
            /// Raises Changed and then Finished right away, in that order, so subscribers draw one
            /// frame and move on.
            /// </summary>
            public override void Start()
            {
                base.Start();
                Finish();
            }

            /// <summary>
            /// This is empty on purpose, so timer-style calls cannot raise extra events after the
            /// immediate finish.
            /// </summary>
            public override void Step()
            {

            }

            public override void Finish()
            {
                base.Finish();
            }

            /// <summary>
            /// Draws the front bitmap at its own size from the top-left corner.
            /// </summary>
            public override void Draw(Graphics g)
            {
                g.DrawImage(_front, 0, 0);
            }

            /// <summary>
            /// Only the front bitmap is replaced, because this transition never draws the back one.
            /// </summary>
            public override void Resize(Bitmap newFg, Bitmap newBg)
            {
                _front = newFg;
            }

        }


        private partial class FadeTransition : Transition
        {
            /// <summary>
            /// The fade draws each bitmap through its own matrix. Matrix33 scales alpha, so setting
            /// it to 0.0 makes the bitmap invisible and 1.0 draws it fully opaque.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmFg, _cmBg;
            /// <summary>
            /// The fade progress runs from 0.0 (all background) to 1.0 (all foreground) and is
            /// clamped to 1.0 in Step.
            /// </summary>
            private float _fade = 0.0f;
            private Rectangle _clientRectangle;
            /// <summary>
            /// This timer's callbacks run on thread-pool threads. It is created in Start and
            /// disposed in Finish.
            /// </summary>
            private System.Threading.Timer _timer;
            bool _b_Trial;
            int _transitionTime;
            int _stepTime;

            /// <summary>
            /// These are private copies of the caller's text titles and animation units, filled in
            /// the constructor.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            public void EmptyListTextTitles()
            {
                List_Text_Titles_This.Clear();
            }
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Builds a new TextTitleUnit3 from the given values and appends it, so the list holds
            /// units that belong to this transition.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 uTT = new TextTitleUnit3();
                uTT.i_start_in_seconds = i_start;
                uTT.i_duration_in_seconds = i_duration;
                uTT.stext = stext;
                uTT.bPaintBG = bPaintBG;
                uTT.colorText = colorText;
                uTT.iposoftext = ipostext;
                uTT.fontName = sfontName;
                uTT.ifontSize = ifontSize;
                uTT.i_x_start_in_image = ixstart;
                uTT.i_x_end_in_image = ixend;
                uTT.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(uTT);
            }


            /// <summary>
            /// Builds a new AnimationUnit3 from the given values and appends it to the private
            /// animation list.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play)
            {
                AnimationUnit3 uTT = new AnimationUnit3();
                uTT.i_start_in_seconds = i_start;
                uTT.i_duration_in_seconds = i_duration;
                uTT.i_x_start_in_image = ixstart;
                uTT.i_x_end_in_image = ixend;
                uTT.i_type = i_type;
                uTT.i_quantity = i_quantity;
                uTT.i_size = i_size;
                uTT.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                List_Animation_Titles.AddLast(uTT);
            }

            /// <summary>
            /// Step goes ahead only when iFrame has reached iFrameNext. Each accepted step moves
            /// iFrameNext one further, so timer ticks cannot get ahead of iFrame.
            /// </summary>
            int iFrame = 0;
            int iFrameNext = 1;
            /// <summary>
            /// This is a running millisecond counter that the timer advances on each tick while the
            /// fade is active.
            /// </summary>
            int istartcurrentms = 0;
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;
            /// <summary>
            /// Keeps the starting value of istartcurrentms. Finish subtracts it to find how far the
            /// counter moved during this fade.
            /// </summary>
            int istarttimecurrentms;

            /// <summary>
            /// Works out the drawing rectangle from the bitmaps, sets the fade and frame counters
            /// to their start, and copies the title and animation lists. Both lists must be
            /// non-null, since their Count is read directly.
            /// </summary>
            public FadeTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                // At least one bitmap is required. With only a foreground, a back bitmap is
                // created. With a background present, its size sets the rectangle.
                if (bg == null && fg == null)
                { throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null); }
                else if (bg == null)
                {
                    // Without a background, the rectangle follows the foreground's size and a
                    // blank 32-bit ARGB bitmap of that size becomes _back.
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                    while (true)
                    {
                        // Reading the background's size can throw, for example while another
                        // thread is using the bitmap. The loop then retries until the read
                        // succeeds.
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch
                        {
                            // Each failed read makes the constructor's thread wait one second
                            // before it tries again.
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }

                // Both matrices start as identity. Start sets their alpha values before the first
                // tick.
                _fade = 0.0f;
                _cmFg = new System.Drawing.Imaging.ColorMatrix();
                _cmBg = new System.Drawing.Imaging.ColorMatrix();
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                // The counter and its saved start value begin equal, so their later difference is
                // just the time this fade advanced.
                istartcurrentms = icurrentms;
                istarttimecurrentms = istartcurrentms;


                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The private list is cleared before copying, so it holds exactly the caller's
                // titles in the same order.
                EmptyListTextTitles();
                // Each title is rebuilt through AddLast instead of being shared, so changes the
                // caller makes to its list or units later do not reach this copy.
                for (int ii = 0; ii < List_Text_Titles.Count; ii++)
                {
                    TextTitleUnit3 uEndTransition_Text_Title = List_Text_Titles.ElementAt(ii);
                    AddLast(uEndTransition_Text_Title.i_start_in_seconds, uEndTransition_Text_Title.i_duration_in_seconds, uEndTransition_Text_Title.stext, uEndTransition_Text_Title.bPaintBG, uEndTransition_Text_Title.colorText, uEndTransition_Text_Title.iposoftext, uEndTransition_Text_Title.fontName, uEndTransition_Text_Title.ifontSize, uEndTransition_Text_Title.i_x_start_in_image, uEndTransition_Text_Title.i_x_end_in_image, uEndTransition_Text_Title.colorTextBG);
                }
                
                // The animation units are copied the same way, one new unit for each source unit,
                // in order.
                for (int ii = 0; ii < List_Animation_Titles_Orig.Count; ii++)
                {
                    AnimationUnit3 uanimationend = List_Animation_Titles_Orig.ElementAt(ii);
                    AddLastAnimation(uanimationend.i_start_in_seconds, uanimationend.i_duration_in_seconds, uanimationend.i_x_start_in_image, uanimationend.i_x_end_in_image, uanimationend.i_type, uanimationend.i_quantity, uanimationend.i_size, uanimationend.b_Loaded_For_Animation_to_Play);
                }

            }



            /// <summary>
            /// The timer callback. Under the lock it advances the millisecond counter and attempts
            /// one Step, but only while the fade is running, not finished and not paused.
            /// </summary>
            private void Timer(object state)
            {
                // Any exception raised during a tick is caught and dropped, so a failing Step or
                // event handler leaves the timer running.
                try
                {
                    lock (_sync)
                    {
                        // The timer is created before base.Start sets the running flag, so ticks
                        // that arrive earlier do nothing. Ticks after Finish or while paused do
                        // nothing as well.
                        if (_transitioning && !_finished && !_paused)
                        {
                            // In recording mode the counter moves by a fixed amount per 1 ms tick
                            // rather than by real step time.
                            if (_recordingmode)
                            {
                                // A factor of -1 means no factor has been measured yet. Each tick
                                // then counts as one, and Finish later turns the count into a
                                // factor.
                                if (Properties.Settings.Default.fSpeedFactor == -1)
                                {
                                    istartcurrentms += 1;
                                }
                                else
                                {
                                    istartcurrentms += Properties.Settings.Default.fSpeedFactor;
                                }
                            }
                            else
                            {
                                // Outside recording mode each tick is one timer period, so the
                                // counter follows the step time.
                                istartcurrentms += _stepTime;
                            }

                            // This calls the override below, which may return early without
                            // changing anything if iFrame has not caught up.
                            Step();
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// Shows only the background at first, then starts the timer. In recording mode it
            /// fires every 1 ms; otherwise it fires every _stepTime ms after an initial delay of
            /// the same length.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    // Background alpha 1 and foreground alpha 0 make the first frame all
                    // background.
                    _cmBg.Matrix33 = 1.0f;
                    _cmFg.Matrix33 = 0.0f;

                    if (_recordingmode)
                    {
                        // A 1 ms period with a fixed increment per tick decouples the fade from
                        // wall-clock time in recording mode.
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
                }
                // base.Start sets the running flag that the timer checks and raises the first
                // Changed.
                base.Start();
            }

            /// <summary>
            /// Advances the fade by one step time and updates both alpha values, then lets
            /// base.Step either raise Changed or finish.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // The tick is ignored until iFrame reaches iFrameNext, so no progress is made
                    // and no event is raised.
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext += 1;

                    // On the last planned step the counter is forced to the full time. For
                    // example, with 1000 ms and 50 ms steps, when iFrameNext becomes 20 the
                    // counter becomes 1000, then 1050 below, so the fade clamps to 1 and base.Step
                    // finishes.
                    if (iFrameNext == _transitionTime / _stepTime)
                        _currentStep = _transitionTime;


                    // Each accepted step adds one step time. For example, a counter of 200 becomes
                    // 250 with 50 ms steps.
                    _currentStep += _stepTime;

                    // Progress is the counter divided by the transition time, capped at 1. For
                    // example, 250 / 1000 gives 0.25.
                    _fade = Math.Min(1.0f, (float)_currentStep / _transitionTime);

                    // The assignment sets foreground alpha to the progress and background alpha to
                    // its complement, so the two always add up to 1. For example, 0.25 gives 0.25
                    // and 0.75.
                    _cmBg.Matrix33 = 1.0f - (_cmFg.Matrix33 = _fade);

                }

                // A one-shot request to pause: after one step the flag is cleared and the fade is
                // paused, so the timer stops advancing it.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                // Raises Changed for this frame, or finishes if the counter has reached q.
                base.Step();
            }

            /// <summary>
            /// Stops and releases the timer, records a speed factor if none is stored yet, and then
            /// marks the transition finished.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    // Clearing the field after disposal means later Finish calls skip this block.
                    // The call can come from the timer's own callback, through Step, and the lock
                    // is re-entrant on that thread.
                    if (_timer != null)
                    {
                        // The timer is stopped before it is disposed, so no new ticks are
                        // scheduled while it is being released.
                        _timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                // The factor is measured only while the stored value is still -1. Once saved, it
                // applies to later recording-mode fades.
                if (Properties.Settings.Default.fSpeedFactor == -1)
                {
                    // Integer arithmetic: transition time divided by how far the counter moved,
                    // then halved. For example, 2000 ms over 500 counted ticks gives 4, halved to
                    // 2.
                    Properties.Settings.Default.fSpeedFactor = (_transitionTime / (istartcurrentms - istarttimecurrentms)) / 2;
                    Properties.Settings.Default.Save();
                }

                // Raised last, so subscribers see Finished only after the timer has stopped.
                base.Finish();
            }
        }





    } // Transitions.ucTransitions


} // Transitions
