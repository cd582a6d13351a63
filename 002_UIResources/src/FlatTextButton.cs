namespace UIResources
{
	#region

	using System.Windows;
	using System.Windows.Controls;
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
	///     <MyNamespace:FlatTextButton/>
	///
	/// </summary>
	public class FlatTextButton : Button
	{
		#region Static and Const

		/// <summary>
		/// Text button coloured by the theme style from three brushes: normal, hover and pressed.
		/// All three have no default, so each is null until it is set or styled.
		/// </summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FlatTextButton));

		/// <summary>
		/// Typed SolidColorBrush, not Brush, so gradient or image brushes cannot be assigned to it.
		/// </summary>
		public static readonly DependencyProperty NormalForegroundProperty = DependencyProperty.Register("NormalForeground", typeof(SolidColorBrush), typeof(FlatTextButton));

		public static readonly DependencyProperty DepressedForegroundProperty = DependencyProperty.Register(
			"DepressedForeground",
			typeof(SolidColorBrush),
			typeof(FlatTextButton));

		public static readonly DependencyProperty HoverForegroundProperty = DependencyProperty.Register("HoverForeground", typeof(SolidColorBrush), typeof(FlatTextButton));

		/// <summary>
		/// Defaults to 22 and marks the control for re-render when it changes.
		/// </summary>
		public static readonly DependencyProperty TextLineHeightProperty = DependencyProperty.Register(
			"TextLineHeight",
			typeof(double),
			typeof(FlatTextButton),
			new FrameworkPropertyMetadata(22.0, FrameworkPropertyMetadataOptions.AffectsRender));

		#endregion

		#region Property

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public SolidColorBrush NormalForeground
		{
			get { return (SolidColorBrush)GetValue(NormalForegroundProperty); }
			set { SetValue(NormalForegroundProperty, value); }
		}

		public SolidColorBrush DepressedForeground
		{
			get { return (SolidColorBrush)GetValue(DepressedForegroundProperty); }
			set { SetValue(DepressedForegroundProperty, value); }
		}

		public SolidColorBrush HoverForeground
		{
			get { return (SolidColorBrush)GetValue(HoverForegroundProperty); }
			set { SetValue(HoverForegroundProperty, value); }
		}

		public double TextLineHeight
		{
			get { return (double)GetValue(TextLineHeightProperty); }
			set { SetValue(TextLineHeightProperty, value); }
		}

		#endregion

		/// <summary>
		/// Without a theme style keyed to FlatTextButton, none of these properties has any visual
		/// effect.
		/// </summary>
		static FlatTextButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FlatTextButton), new FrameworkPropertyMetadata(typeof(FlatTextButton)));
		}
	}
}
