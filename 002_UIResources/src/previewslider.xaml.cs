/*
 * Exposes a range (Minimum, Maximum) and three positions within it (StartTime, EndTime,
 * CurrentTime) as dependency properties for the control's markup to use. Its three public drag
 * handlers forward drag start, drag delta and drag completion to the ScrubBegin, ScrubUpdate and
 * ScrubEnd events, so a host can follow scrubbing without reaching into the control's parts.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UIResources
{
    public partial class PreviewSlider : UserControl
    {
        public PreviewSlider()
        {
            // InitializeComponent loads the control's XAML and must run before any element it
            // names is touched.
            InitializeComponent();
        }

        /// <summary>
        /// The defaults give a 0 to 1 range. Values are stored exactly as set, with no coercion of
        /// one value against another.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(PreviewSlider), new UIPropertyMetadata(0.0));
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(PreviewSlider), new UIPropertyMetadata(1.0));
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        } 

        /// <summary>
        /// StartTime, EndTime and CurrentTime all default to 0.0 and are plain stored values.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.Register("StartTime", typeof(double), typeof(PreviewSlider), new UIPropertyMetadata(0.0));
        public double StartTime
        {
            get { return (double)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.Register("EndTime", typeof(double), typeof(PreviewSlider), new UIPropertyMetadata(0.0));
        public double EndTime
        {
            get { return (double)GetValue(EndTimeProperty); }
            set { SetValue(EndTimeProperty, value); }
        }

        public static readonly DependencyProperty CurrentTimeProperty =
            DependencyProperty.Register("CurrentTime", typeof(double), typeof(PreviewSlider), new UIPropertyMetadata(0.0));
        public double CurrentTime
        {
            get { return (double)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }

        public event DragStartedEventHandler ScrubBegin;
        public event DragCompletedEventHandler ScrubEnd;
        public event DragDeltaEventHandler ScrubUpdate;

        /// <summary>
        /// The original sender and event args pass through unchanged, so subscribers see the
        /// element that raised the drag, not this control. The null check skips the raise when
        /// nothing is subscribed.
        /// </summary>
        public void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (this.ScrubBegin != null)
                this.ScrubBegin(sender, e);
        }

        public void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (this.ScrubEnd != null)
                this.ScrubEnd(sender, e);
        }

        /// <summary>
        /// This handler only relays drag deltas. It does not update CurrentTime itself.
        /// </summary>
        public void CurrentThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (this.ScrubUpdate != null)
                this.ScrubUpdate(sender, e);
        }
    }
}
