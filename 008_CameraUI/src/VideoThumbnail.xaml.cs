/*
 * Shows one video entry, with a thumbnail, title, description, author, view count and upload time,
 * as six string dependency properties. None of them has metadata or a change callback, so each
 * defaults to null and only takes effect through whatever binds to it. Because Views and
 * UploadedTime are plain strings, any formatting of the count or the time must be done before the
 * value is set.
 */
using System.Windows;
using System.Windows.Controls;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for VideoThumbnail.xaml
    /// </summary>
    public partial class VideoThumbnail : UserControl
    {
        /// <summary>
        /// The thumbnail is stored as a string, not as an image object, so any conversion to an
        /// image happens wherever the value is consumed.
        /// </summary>
        public static readonly DependencyProperty ImageThumbnailProperty = DependencyProperty.Register("ImageThumbnail", typeof(string), typeof(VideoThumbnail));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(VideoThumbnail));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(VideoThumbnail));
        public static readonly DependencyProperty AuthorProperty = DependencyProperty.Register("Author", typeof(string), typeof(VideoThumbnail));
        public static readonly DependencyProperty ViewsProperty = DependencyProperty.Register("Views", typeof(string), typeof(VideoThumbnail));
        public static readonly DependencyProperty UploadedTimeProperty = DependencyProperty.Register("UploadedTime", typeof(string), typeof(VideoThumbnail));

        public VideoThumbnail()
        {
            this.InitializeComponent();
        }

        public string ImageThumbnail
        {
            get { return (string)GetValue(ImageThumbnailProperty); }
            set { SetValue(ImageThumbnailProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public string Author
        {
            get { return (string)GetValue(AuthorProperty); }
            set { SetValue(AuthorProperty, value); }
        }

        public string Views
        {
            get { return (string)GetValue(ViewsProperty); }
            set { SetValue(ViewsProperty, value); }
        }

        public string UploadedTime
        {
            get { return (string)GetValue(UploadedTimeProperty); }
            set { SetValue(UploadedTimeProperty, value); }
        }
    }
}
