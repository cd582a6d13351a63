using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UIResources
{
    /// <summary>
    /// Follow the steps in 1a or 1b and then 2 to use this custom control in a XAML file.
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
    /// You will also need to Add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    ///
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Browse to and select this project]
    ///
    ///
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    ///     <MyNamespace:ColorRadioButton/>
    ///
    /// </summary>

    public class ColorRadioButton : RadioButton
    {    
        #region Properties

        public static readonly DependencyProperty CircleDiameterProperty;
        public static readonly DependencyProperty FillCircleDiameterProperty;
        public static readonly DependencyProperty CheckedBrushProperty;
        public static readonly DependencyProperty IsFillFullyProperty;
        public static readonly DependencyProperty FillColorProperty;

        #endregion

        #region Constructors

        /// <summary>
        /// Registers the five settings with defaults of 20.0 for both diameters, false for
        /// IsFillFully, and null for both brushes.
        /// </summary>
        static ColorRadioButton()
        {
            // These are registered as attached properties, so besides the CLR wrappers below, the
            // values can be set on any element via ColorRadioButton.CircleDiameter and the like.
            CircleDiameterProperty = DependencyProperty.RegisterAttached("CircleDiameter", typeof(double), typeof(ColorRadioButton), new PropertyMetadata(20.0));
            FillCircleDiameterProperty = DependencyProperty.RegisterAttached("FillCircleDiameter", typeof(double), typeof(ColorRadioButton), new PropertyMetadata(20.0));
            CheckedBrushProperty = DependencyProperty.RegisterAttached("CheckedBrush", typeof(Brush), typeof(ColorRadioButton), new PropertyMetadata(null));
            IsFillFullyProperty = DependencyProperty.RegisterAttached("IsFillFully", typeof(bool), typeof(ColorRadioButton), new PropertyMetadata(false));
            FillColorProperty = DependencyProperty.RegisterAttached("FillColor", typeof(Brush), typeof(ColorRadioButton), new PropertyMetadata(null));

            // Makes WPF look up the default style keyed by this type rather than RadioButton's;
            // without a matching style in the theme resources, the control renders with no
            // template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorRadioButton), new FrameworkPropertyMetadata(typeof(ColorRadioButton)));
        }
    
        #endregion

        #region Properties

        public double CircleDiameter
        {
            set { SetValue(CircleDiameterProperty, value); }
            get { return (double)GetValue(CircleDiameterProperty); }
        }

        public double FillCircleDiameter
        {
            set { SetValue(FillCircleDiameterProperty, value); }
            get { return (double)GetValue(FillCircleDiameterProperty); }
        }

        public Brush CheckedBrush
        {
            set { SetValue(CheckedBrushProperty, value); }
            get { return (Brush)GetValue(CheckedBrushProperty); }
        }

        public bool IsFillFully
        {
            set { SetValue(IsFillFullyProperty, value); }
            get { return (bool)GetValue(IsFillFullyProperty); }
        }

        public Brush FillColor
        {
            set { SetValue(FillColorProperty, value); }
            get { return (Brush)GetValue(FillColorProperty); }
        }

        #endregion
    }
}
