/*
 * Defines a Button-derived menu item whose look comes from a default style keyed to its type, with
 * dependency properties that carry brushes, sizes, margins, text and images for that template.
 * When the template is applied, the control looks for a part named MainButton and sends that
 * part's Click to its own handler. The handler walks the control's visual siblings and raises
 * Click on each sibling toggle or round-corner button that reports itself checked. Only after that
 * does it raise this control's ButtonClick routed event, so ButtonClick listeners run after the
 * siblings' Click handlers have finished.
 */
namespace UIResources
{
	#region

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	#endregion

	public class FlatMenuButton : Button
	{
		#region Static and Const

		/// <summary>
		/// Registered with this class as owner, so it is a separate property from the inherited
		/// Control.Background. The Background member below hides the inherited one, and code
		/// holding a Control or Button reference still reaches the inherited property.
		/// </summary>
		public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(FlatMenuButton));

		/// <summary>
		/// The default text brush is one SolidColorBrush built once in the metadata, so every
		/// instance that never sets ForegroundText starts from that same brush object.
		/// </summary>
		public static readonly DependencyProperty ForegroundTextProperty = DependencyProperty.Register(
			"ForegroundText",
			typeof(Brush),
			typeof(FlatMenuButton),
			new PropertyMetadata(new SolidColorBrush(Color.FromRgb(28, 41, 49))));

		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlatMenuButton));

		/// <summary>
		/// No metadata is given, so EnableHint defaults to false and Hint to null until they are
		/// set.
		/// </summary>
		public static readonly DependencyProperty EnableHintProperty = DependencyProperty.Register("EnableHint", typeof(bool), typeof(FlatMenuButton));

		public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(string), typeof(FlatMenuButton));

		/// <summary>
		/// AffectsRender means a change to any of these sizes schedules a fresh render, not a new
		/// measure pass; the defaults are 50 high by 120 wide for the item and 29 by 120 for the
		/// hint.
		/// </summary>
		public static readonly DependencyProperty ThisItemHeightProperty = DependencyProperty.Register(
			"ThisItemHeight",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(50.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ThisItemWidthProperty = DependencyProperty.Register(
			"ThisItemWidth",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HintHeightProperty = DependencyProperty.Register(
			"HintHeight",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(29.0, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HintWidthProperty = DependencyProperty.Register(
			"HintWidth",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Defaults to -40; like the other double sizes, a change only schedules a re-render.
		/// </summary>
		public static readonly DependencyProperty PopupHOffsetProperty = DependencyProperty.Register(
			"PopupHOffset",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(-40.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Unlike the size properties, Padding and ButtonMargin request new measure and arrange
		/// passes when changed, because a different thickness changes the room left for content.
		/// The default leaves 8 units on the left only. This member also hides the inherited
		/// Control.Padding.
		/// </summary>
		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register(
			"Padding",
			typeof(Thickness),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(
				new Thickness(8, 0, 0, 0),
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// The four button brushes have no default, so they read null until they are set or
		/// supplied by a style.
		/// </summary>
		public static readonly DependencyProperty ButtonBackgroundProperty = DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(FlatMenuButton));
		public static readonly DependencyProperty ButtonHoverBackgroundProperty = DependencyProperty.Register("ButtonHoverBackground", typeof(Brush), typeof(FlatMenuButton));
		public static readonly DependencyProperty ButtonPressedBackgroundProperty = DependencyProperty.Register("ButtonPressedBackground", typeof(Brush), typeof(FlatMenuButton));
		public static readonly DependencyProperty ButtonForegroundProperty = DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(FlatMenuButton));

		public static readonly DependencyProperty ButtonMarginProperty = DependencyProperty.Register(
			"ButtonMargin",
			typeof(Thickness),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(
				new Thickness(0, 0, 8, 0),
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

		/// <summary>
		/// ButtonText defaults to the empty string rather than null.
		/// </summary>
		public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(FlatMenuButton), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ButtonWidthProperty = DependencyProperty.Register(
			"ButtonWidth",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// ButtonHeight defaults to 120, the same as ButtonWidth.
		/// </summary>
		public static readonly DependencyProperty ButtonHeightProperty = DependencyProperty.Register(
			"ButtonHeight",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(120.0, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// No metadata is given, so ImageMargin starts as a zero Thickness.
		/// </summary>
		public static readonly DependencyProperty ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(FlatMenuButton));

		/// <summary>
		/// NaN is the default; WPF layout treats a NaN Width or Height as automatic sizing, so an
		/// image bound to these values sizes itself until a number is set.
		/// </summary>
		public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register(
			"ImageHeight",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(
			"ImageWidth",
			typeof(double),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Both image sources start as null, and a change to either schedules a re-render.
		/// </summary>
		public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register(
			"NormalImage",
			typeof(ImageSource),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register(
			"HoverImage",
			typeof(ImageSource),
			typeof(FlatMenuButton),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Every corner defaults to a radius of 10.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(FlatMenuButton), new PropertyMetadata(new CornerRadius(10)));

		/// <summary>
		/// Direct routing delivers the event only to handlers attached on the element that raises
		/// it, so ancestors cannot catch ButtonClick by bubbling; they must subscribe on the
		/// control itself.
		/// </summary>
		public static RoutedEvent ButtonClickEvent = EventManager.RegisterRoutedEvent(
			"ButtonClick",
			RoutingStrategy.Direct,
			typeof(RoutedEventHandler),
			typeof(FlatMenuToggleButton));

		#endregion

		#region Property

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

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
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

		public Brush ButtonBackground
		{
			get { return (Brush)GetValue(ButtonBackgroundProperty); }
			set { SetValue(ButtonBackgroundProperty, value); }
		}

		public Brush ButtonHoverBackground
		{
			get { return (Brush)GetValue(ButtonHoverBackgroundProperty); }
			set { SetValue(ButtonHoverBackgroundProperty, value); }
		}

		public Brush ButtonPressedBackground
		{
			get { return (Brush)GetValue(ButtonPressedBackgroundProperty); }
			set { SetValue(ButtonPressedBackgroundProperty, value); }
		}

		public Brush ButtonForeground
		{
			get { return (Brush)GetValue(ButtonForegroundProperty); }
			set { SetValue(ButtonForegroundProperty, value); }
		}

		public Thickness ButtonMargin
		{
			get { return (Thickness)GetValue(ButtonMarginProperty); }
			set { SetValue(ButtonMarginProperty, value); }
		}

		public string ButtonText
		{
			get { return (string)GetValue(ButtonTextProperty); }
			set { SetValue(ButtonTextProperty, value); }
		}

		public double ButtonWidth
		{
			get { return (double)GetValue(ButtonWidthProperty); }
			set { SetValue(ButtonWidthProperty, value); }
		}

		public double ButtonHeight
		{
			get { return (double)GetValue(ButtonHeightProperty); }
			set { SetValue(ButtonHeightProperty, value); }
		}

		public Thickness ImageMargin
		{
			get { return (Thickness)GetValue(ImageMarginProperty); }
			set { SetValue(ImageMarginProperty, value); }
		}

		public double ImageHeight
		{
			get { return (double)GetValue(ImageHeightProperty); }
			set { SetValue(ImageHeightProperty, value); }
		}

		public double ImageWidth
		{
			get { return (double)GetValue(ImageWidthProperty); }
			set { SetValue(ImageWidthProperty, value); }
		}

		public ImageSource NormalImage
		{
			get { return (ImageSource)GetValue(NormalImageProperty); }
			set { SetValue(NormalImageProperty, value); }
		}

		public ImageSource HoverImage
		{
			get { return (ImageSource)GetValue(HoverImageProperty); }
			set { SetValue(HoverImageProperty, value); }
		}

		public CornerRadius CornerRadius
		{
			get { return (CornerRadius)GetValue(CornerRadiusProperty); }
			set { SetValue(CornerRadiusProperty, value); }
		}

		#endregion

		/// <summary>
		/// Points DefaultStyleKey at this type, so WPF looks up a style keyed by FlatMenuButton in
		/// the theme resources. Without a matching style there is no template, and MainButton is
		/// never found.
		/// </summary>
		static FlatMenuButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatMenuButton), new FrameworkPropertyMetadata(typeof(FlatMenuButton)));
		}

		/// <summary>
		/// The template part found in OnApplyTemplate; it stays null when the template has no
		/// suitable part.
		/// </summary>
		private RoundCornerButton _roundCornerButton;

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The as cast yields null if the part is missing or is not a RoundCornerButton. In
			// that case no Click is forwarded, and a click inside the template never raises
			// ButtonClick.
			_roundCornerButton = GetTemplateChild("MainButton") as RoundCornerButton;

			if (_roundCornerButton != null)
			{
				_roundCornerButton.Click += _onButton_Click;
			}
		}

		/// <summary>
		/// CLR wrapper over the routed event, so callers can use += and -= in code or attach a
		/// handler in XAML.
		/// </summary>
		public event RoutedEventHandler ButtonClick
		{
			add { AddHandler(ButtonClickEvent, value); }
			remove { RemoveHandler(ButtonClickEvent, value); }
		}

		protected void _onButton_Click(object sender, RoutedEventArgs e)
		{
			// Only the direct visual parent is searched. If that parent is not a UIElement, the
			// sibling pass is skipped and ButtonClick is still raised below.
			var grid = VisualTreeHelper.GetParent(this) as UIElement;
			if (grid != null)
			{
				// Example: with siblings [checked CustomToggleButton, unchecked
				// CustomToggleButton, checked RoundCornerButton], the first and third receive
				// Click and the second is left alone.
				for (var i = 0; i < VisualTreeHelper.GetChildrenCount(grid); i++)
				{
					var child = VisualTreeHelper.GetChild(grid, i);
					if (child is CustomToggleButton)
					{
						var item = child as CustomToggleButton;

						// A null IsChecked, the indeterminate state, counts as not checked and
						// gets no Click.
						if (item.IsChecked != null)
							if (item.IsChecked.Value)
							{
								// RaiseEvent only routes ClickEvent to that sibling's handlers;
								// any change of its checked state is left to those handlers.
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

			// Raised after the sibling loop, so ButtonClick handlers see the siblings after their
			// Click handlers have run.
			this.RaiseEvent(new RoutedEventArgs(ButtonClickEvent));
		}
	}
}
