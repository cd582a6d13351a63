/*
 * Defines a Button-derived menu item with its own IsChecked flag, driven by ToggleButton parts in
 * its default template. After the template is applied, the parts named tgButton and tgButtonDark,
 * whichever exist, send their Click to one shared handler. That handler raises Click on every
 * checked sibling toggle or round-corner button under the same visual parent, then flips this
 * control's IsChecked, then raises OnToggleChangedState. Listeners therefore see the new checked
 * value, and the siblings have already been processed.
 */
namespace UIResources
{
	#region

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media;

	#endregion

	/// <summary>
	/// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
	///
	/// Step 1a) Using this custom control in a XAML file that exists in the current project.
	/// Add this XmlNamespace attribute to the root element of the markup file where it is 
	/// to be used:
	///
	///     xmlns:MyNamespace="clr-namespace:UIResources"
	///
	///
	/// Step 1b) Using this custom control in a XAML file that exists in a different project.
	/// Add this XmlNamespace attribute to the root element of the markup file where it is 
	/// to be used:
	///
	///     xmlns:MyNamespace="clr-namespace:UIResources;assembly=UIResources"
	///
	/// You will also need to add a project reference from the project where the XAML file lives
	/// to this project and Rebuild to avoid compilation errors:
	///
	///     Right click on the target project in the Solution Explorer and
	///     "Add Reference"->"Projects"->[Select this project]
	///
	///
	/// Step 2)
	/// Go ahead and use your control in the XAML file.
	///
	///     <MyNamespace:FlatMenuToggleButton/>
	///
	/// </summary>
	public class FlatMenuToggleButton : Button
	{
		#region Static and Const

		/// <summary>
		/// Defaults to true; like the other AffectsRender properties, a change only schedules a
		/// re-render.
		/// </summary>
		public static readonly DependencyProperty IsAnimatedToggleButtonEnableProperty = DependencyProperty.Register(
			"IsAnimatedToggleButtonEnable",
			typeof(bool),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// A separate property from the inherited Control.Background, registered with this class as
		/// owner. The member below hides the inherited one, and code holding a Control reference
		/// still reaches the inherited property.
		/// </summary>
		public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(FlatMenuToggleButton));

		/// <summary>
		/// One shared default brush object for all instances that don't set ForegroundText.
		/// </summary>
		public static readonly DependencyProperty ForegroundTextProperty = DependencyProperty.Register(
			"ForegroundText",
			typeof(Brush),
			typeof(FlatMenuToggleButton),
			new PropertyMetadata(new SolidColorBrush(Color.FromRgb(28, 41, 49))));

		/// <summary>
		/// A change to this margin requests measure and arrange passes; the default is 8 units on
		/// the right only.
		/// </summary>
		public static readonly DependencyProperty AnimatedSwitchMarginProperty = DependencyProperty.Register(
			"AnimatedSwitchMargin",
			typeof(Thickness),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(
				new Thickness(0, 0, 8, 0),
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Properties registered without metadata default to null for strings and to false for the
		/// two Enable flags.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlatMenuToggleButton));

		public static readonly DependencyProperty EnableTextTooltipProperty = DependencyProperty.Register("EnableTextTooltip", typeof(bool), typeof(FlatMenuToggleButton));

		public static readonly DependencyProperty TextTooltipProperty = DependencyProperty.Register("TextTooltip", typeof(string), typeof(FlatMenuToggleButton));

		public static readonly DependencyProperty EnableHintProperty = DependencyProperty.Register("EnableHint", typeof(bool), typeof(FlatMenuToggleButton));

		public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(string), typeof(FlatMenuToggleButton));

		/// <summary>
		/// Hotkey starts as the empty string rather than null.
		/// </summary>
		public static readonly DependencyProperty HotkeyProperty = DependencyProperty.Register(
			"Hotkey",
			typeof(string),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// This is the control's own checked flag, distinct from ToggleButton.IsChecked on the
		/// template parts. It starts false, and within this class only the click handler writes it.
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
			"IsChecked",
			typeof(bool),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Item size defaults to 50 high by 120 wide, and the hint below to 29 by 120; changes only
		/// schedule a re-render.
		/// </summary>
		public static readonly DependencyProperty ThisItemHeightProperty = DependencyProperty.Register(
			"ThisItemHeight",
			typeof(double),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(50.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ThisItemWidthProperty = DependencyProperty.Register(
			"ThisItemWidth",
			typeof(double),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HintHeightProperty = DependencyProperty.Register(
			"HintHeight",
			typeof(double),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(29.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HintWidthProperty = DependencyProperty.Register(
			"HintWidth",
			typeof(double),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Defaults to -40.
		/// </summary>
		public static readonly DependencyProperty PopupHOffsetProperty = DependencyProperty.Register(
			"PopupHOffset",
			typeof(double),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(-40.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Defaults to 8 units on the left; a change requests measure and arrange passes. This
		/// member also hides the inherited Control.Padding.
		/// </summary>
		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
			"Padding",
			typeof(Thickness),
			typeof(FlatMenuToggleButton),
			new FrameworkPropertyMetadata(
				new Thickness(8, 0, 0, 0),
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// Direct routing means only handlers attached on this control receive the event; ancestors
		/// cannot catch it by bubbling.
		/// </summary>
		public static RoutedEvent OnToggleChangedStateEvent = EventManager.RegisterRoutedEvent(
			"OnToggleChangedState",
			RoutingStrategy.Direct,
			typeof(RoutedEventHandler),
			typeof(FlatMenuToggleButton));

		#endregion

		#region Property

		public bool IsAnimatedToggleButtonEnable
		{
			get { return (bool)GetValue(IsAnimatedToggleButtonEnableProperty); }
			set { SetValue(IsAnimatedToggleButtonEnableProperty, value); }
		}

		public Brush Background
		{
			get { return (Brush)GetValue(BackgroundProperty); }
			set { SetValue(BackgroundProperty, value); }
		}

		public Brush ForegroundText
		{
			get { return (Brush)GetValue(ForegroundTextProperty); }
			set { SetValue(ForegroundTextProperty, value); }
		}

		public Thickness AnimatedSwitchMargin
		{
			get { return (Thickness)GetValue(AnimatedSwitchMarginProperty); }
			set { SetValue(AnimatedSwitchMarginProperty, value); }
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public bool EnableTextTooltip
		{
			get { return (bool)GetValue(EnableTextTooltipProperty); }
			set { SetValue(EnableTextTooltipProperty, value); }
		}

		public string TextTooltip
		{
			get { return (string)GetValue(TextTooltipProperty); }
			set { SetValue(TextTooltipProperty, value); }
		}

		public bool EnableHint
		{
			get { return (bool)GetValue(EnableHintProperty); }
			set { SetValue(EnableHintProperty, value); }
		}

		public string Hint
		{
			get { return (string)GetValue(HintProperty); }
			set { SetValue(HintProperty, value); }
		}

		public string Hotkey
		{
			get { return (string)GetValue(HotkeyProperty); }
			set { SetValue(HotkeyProperty, value); }
		}

		public bool IsChecked
		{
			get { return (bool)GetValue(IsCheckedProperty); }
			set { SetValue(IsCheckedProperty, value); }
		}

		public double ThisItemHeight
		{
			get { return (double)GetValue(ThisItemHeightProperty); }
			set { SetValue(ThisItemHeightProperty, value); }
		}

		public double ThisItemWidth
		{
			get { return (double)GetValue(ThisItemWidthProperty); }
			set { SetValue(ThisItemWidthProperty, value); }
		}

		public double HintHeight
		{
			get { return (double)GetValue(HintHeightProperty); }
			set { SetValue(HintHeightProperty, value); }
		}

		public double HintWidth
		{
			get { return (double)GetValue(HintWidthProperty); }
			set { SetValue(HintWidthProperty, value); }
		}

		public double PopupHOffset
		{
			get { return (double)GetValue(PopupHOffsetProperty); }
			set { SetValue(PopupHOffsetProperty, value); }
		}

		public Thickness Padding
		{
			get { return (Thickness)GetValue(PaddingProperty); }
			set { SetValue(PaddingProperty, value); }
		}

		#endregion

		/// <summary>
		/// Points DefaultStyleKey at this type, so WPF looks up a style keyed by
		/// FlatMenuToggleButton. Without one there is no template, and neither toggle part is
		/// found.
		/// </summary>
		static FlatMenuToggleButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatMenuToggleButton), new FrameworkPropertyMetadata(typeof(FlatMenuToggleButton)));
		}

		/// <summary>
		/// Both parts are looked up in OnApplyTemplate. Either stays null if the template lacks it
		/// or it is not a ToggleButton, and each one found gets the same click handler.
		/// </summary>
		private ToggleButton _toggleButton;
		private ToggleButton _toggleButtonDark;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_toggleButton = GetTemplateChild("tgButton") as ToggleButton;

			if (_toggleButton != null)
			{
				_toggleButton.Click += _toggleButton_Click;
			}

			// Looked up independently of tgButton, so a template may provide one part, both or
			// neither. With neither, nothing in this class ever flips IsChecked.
			_toggleButtonDark = GetTemplateChild("tgButtonDark") as ToggleButton;

			if (_toggleButtonDark != null)
			{
				_toggleButtonDark.Click += _toggleButton_Click;
			}
		}

		/// <summary>
		/// CLR wrapper over the routed event, so callers can subscribe with += in code or in XAML.
		/// </summary>
		public event RoutedEventHandler OnToggleChangedState
		{
			add { AddHandler(OnToggleChangedStateEvent, value); }
			remove { RemoveHandler(OnToggleChangedStateEvent, value); }
		}

		/// <summary>
		/// Runs for a Click on either template part. The part's own IsChecked is never read, so
		/// this control's IsChecked flips once per click whatever state that part is in.
		/// </summary>
		protected void _toggleButton_Click(object sender, RoutedEventArgs e)
		{
			// Only the direct visual parent is searched. If it is not a UIElement, the sibling
			// pass is skipped, but IsChecked still flips and the event still fires.
			var grid = VisualTreeHelper.GetParent(this) as UIElement;

			// CLEAN ALL THE CHECKED STATE OF CHILD
			if (grid != null)
			{
				// Example: with siblings [checked CustomToggleButton, checked RoundCornerButton,
				// unchecked RoundCornerButton], the first two receive Click and the third is
				// untouched.
				for (var i = 0; i < VisualTreeHelper.GetChildrenCount(grid); i++)
				{
					var child = VisualTreeHelper.GetChild(grid, i);

					if (child is CustomToggleButton)
					{
						var item = child as CustomToggleButton;

						// A null IsChecked, the indeterminate state, counts as not checked.
						if (item.IsChecked != null)
							if (item.IsChecked.Value)
							{
								item.RaiseEvent(new RoutedEventArgs(ClickEvent));
							}
					}
					else if (child is RoundCornerButton)
					{
						var item = child as RoundCornerButton;

						if (item.IsChecked)
						{
							item.RaiseEvent(new RoutedEventArgs(ClickEvent));
						}
					}
				}
			}

			// Flipped after the sibling pass, whatever the siblings' Click handlers did. Example:
			// false before the first click becomes true, and a second click sets it back to false.
			IsChecked = !IsChecked;

			// Raised last, so handlers read the already flipped IsChecked.
			this.RaiseEvent(new RoutedEventArgs(OnToggleChangedStateEvent));
		}
	}
}
