/*
 * A toggle button whose look comes from dependency properties: checked and unchecked images in
 * normal and hover states, on and off texts, an image orientation and a background flag. The class
 * never reads these values itself; a style keyed to this type does. The base toggle step is turned
 * off, so each click changes IsChecked only through the Click handler that the constructor
 * registers. The image properties are registered to affect rendering, so setting one redraws the
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    public class CustomCheckbox : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// The four image properties default to null. Because they are registered with
        /// AffectsRender, setting any of them makes the control re-render.
        /// </summary>
        public static readonly DependencyProperty OnNormalImageProperty =
           DependencyProperty.Register("OnNormalImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(CustomCheckbox),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OnHoverImageProperty =
           DependencyProperty.Register("OnHoverImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(CustomCheckbox),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OffNormalImageProperty =
           DependencyProperty.Register("OffNormalImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(CustomCheckbox),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OffHoverImageProperty =
           DependencyProperty.Register("OffHoverImage",
                                       typeof(System.Windows.Media.ImageSource),
                                       typeof(CustomCheckbox),
                                       new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The text properties and the ones below have no metadata, so they default to null,
        /// Horizontal and false, and setting them does not force a redraw.
        /// </summary>
        public static readonly DependencyProperty OffTextProperty =
            DependencyProperty.Register("OffText",
                                        typeof(string),
                                        typeof(CustomCheckbox));

        public static readonly DependencyProperty OnTextProperty =
        DependencyProperty.Register("OnText",
                                        typeof(string),
                                        typeof(CustomCheckbox));

        /// <summary>
        /// Registered under the name ImageOrientation, not the field's name, so bindings, triggers
        /// and setters must use ImageOrientation.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
        DependencyProperty.Register("ImageOrientation",
                                        typeof(Orientation),
                                        typeof(CustomCheckbox));

        public static readonly DependencyProperty ChangeBackgroundProperty =
        DependencyProperty.Register("ChangeBackground",
                                        typeof(bool),
                                        typeof(CustomCheckbox));

        static CustomCheckbox()
        {
            // Makes the default style lookup use this type instead of ToggleButton, so the
            // template comes from a style keyed to CustomCheckbox in the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomCheckbox),
                                                      new FrameworkPropertyMetadata(typeof(CustomCheckbox)));
        }

        public System.Windows.Media.ImageSource OnNormalImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(OnNormalImageProperty); }
            set { SetValue(OnNormalImageProperty, value); }
        }

        public System.Windows.Media.ImageSource OnHoverImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(OnHoverImageProperty); }
            set { SetValue(OnHoverImageProperty, value); }
        }

        public System.Windows.Media.ImageSource OffNormalImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(OffNormalImageProperty); }
            set { SetValue(OffNormalImageProperty,value);}
        }

        public System.Windows.Media.ImageSource OffHoverImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(OffHoverImageProperty); }
            set { SetValue(OffHoverImageProperty,value);}
        }

        public string OffText
        {
            get { return (string)GetValue(OffTextProperty); }
            set { SetValue(OffTextProperty, value); }
        }

        public string OnText
        {
            get { return (string)GetValue(OnTextProperty); }
            set { SetValue(OnTextProperty, value); }
        }

        public Orientation ImageOrientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool ChangeBackground
        {
            get { return (bool)GetValue(ChangeBackgroundProperty); }
            set { SetValue(ChangeBackgroundProperty, value); }
        }

        public CustomCheckbox()
        {
            // ToggleButton raises Click after calling OnToggle. Since OnToggle is empty here, this
            // handler is the one place where the checked state changes.
            this.Click += new RoutedEventHandler(Toggle_Click);
        }

        /// <summary>
        /// The state change is made by the Click handler alone.
        /// </summary>
        protected override void OnToggle()
        {
        }

        void Toggle_Click(Object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so true and false swap, but null stays null because
            // negating null gives null; an indeterminate box therefore stays indeterminate when
            // clicked.
            this.IsChecked = !this.IsChecked;
        }
    }
}
