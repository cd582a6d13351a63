/*
 * Code-behind for a WPF tile that shows one selectable item, with a thumbnail, lock, download and
 * cloud flags, optional Unsplash credit, an avatar expression picker and a hover preview. Most
 * state lives in dependency properties that the XAML binds to, so setting one from outside mostly
 * just changes what the template shows. Hovering over the animation grid builds a MediaElement for
 * a .gif and removes it again on leave. The expression toggles share CurrButton and
 * BlendShapesTimer, and each state change raises the bubbling BlendShapeSelectionChanged event. A
 * hint popup that contains a link is closed by a 5-second poll of the mouse position.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CameraUI
{
    public partial class ThemeButton : UserControl
    {
        /// <summary>
        /// Query string appended to the author's profile link in btnAuthorLink_Click; it is not
        /// added to the site link, which carries its own copy inline.
        /// </summary>
        private const string UNSPLASH_POSTFIX = "?utm_source=Obneto_prod&utm_medium=referral";

        public string URL;
        public string ModelHash;
        public EffectJson JsonData = null;
        /// <summary>
        ///  indicate the item comes from other creator account,
        ///  should also display Avatar and UserName of this creator,
        ///  and the Lock/Unlock button.
        /// </summary>
        public bool IsCreatorAvatar = false;

        /// <summary>
        ///  equal null, if not a creator item
        /// </summary>
        public string CloudId = null;

        public string Email;
        public string Username;
        /// <summary>
        /// Starts as DisabledNoSpace until the owner assigns a real status for creator items.
        /// </summary>
        public CreatorAvatarStatus CreatorStatus = CreatorAvatarStatus.DisabledNoSpace;
        public RalbeRex.Avatar CreatorAvatarModel;

        readonly List<string> long_start_time_gifs = new List<string>() { "Having A Meeting, Female", "Talking On A Cell Phone" };

        /// <summary>
        /// None of these registrations pass metadata, so each bool starts false and each string or
        /// image starts null until set or bound.
        /// </summary>
        public static DependencyProperty ThumbnailProperty = DependencyProperty.Register("Thumbnail", typeof(BitmapImage), typeof(ThemeButton));
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register("Selected", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty EnableDeleteProperty = DependencyProperty.Register("EnableDelete", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty EnableDownloadProperty = DependencyProperty.Register("EnableDownload", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty EnableCloudMenuProperty = DependencyProperty.Register("EnableCloudMenu", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty EnableEditEffectProperty = DependencyProperty.Register("EnableEditEffect", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty FreeItemProperty = DependencyProperty.Register("FreeItem", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty IsLockOnlyProperty = DependencyProperty.Register("IsLockOnly", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty IsEncryptedProperty = DependencyProperty.Register("IsEncrypted", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty IsDecryptedLocalProperty = DependencyProperty.Register("IsDecryptedLocal", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty IsUnsplashProperty = DependencyProperty.Register("IsUnsplash", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty AuthorProperty = DependencyProperty.Register("Author", typeof(string), typeof(ThemeButton));
        public static readonly DependencyProperty ImportingProperty = DependencyProperty.Register("Importing", typeof(bool), typeof(ThemeButton));
        public static readonly DependencyProperty HideImportingTextProperty = DependencyProperty.Register("HideImportingText", typeof(bool), typeof(ThemeButton));

        /// <summary>
        /// The change callback fires only when IsAvatar actually changes value, and it acts only on
        /// the switch to true.
        /// </summary>
        public static readonly DependencyProperty IsAvatarProperty = DependencyProperty.Register("IsAvatar",
                                                                    typeof(bool), typeof(ThemeButton), new PropertyMetadata(OnAvatarSelectionChange));

        // show avatar's blend shapes, eg surprise, sad, angry 
        public static readonly DependencyProperty IsShowBlendShapesProperty = DependencyProperty.Register("IsShowBlendShapes", typeof(bool), typeof(ThemeButton));

        /// <summary>
        /// Every change of this value, whether from the toggles, the timer, Selected or IsAvatar,
        /// goes through OnBlendShapeSelectionChange and raises BlendShapeSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty BlendShapeStateProperty = DependencyProperty.Register("BlendShapeState",
                                                                                                                            typeof(AvatarBlendShapeStates), typeof(ThemeButton),
                                                                                                    new PropertyMetadata(OnBlendShapeSelectionChange));

        /// <summary>
        /// Raises the bubbling event with the button as source, so a parent list can read
        /// BlendShapeState from e.Source; it runs after the new value is stored.
        /// </summary>
        private static void OnBlendShapeSelectionChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ThemeButton button = d as ThemeButton;

            RoutedEventArgs args = new RoutedEventArgs(BlendShapeSelectionChangedEvent, button);
            button.RaiseEvent(args);
        }

        /// <summary>
        /// Turning avatar mode on checks the neutral toggle and resets the state, so a reused tile
        /// does not keep an old expression; this raises BlendShapeSelectionChanged only if the
        /// state was not already Neutral.
        /// </summary>
        private static void OnAvatarSelectionChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)(e.NewValue);
            if (newValue)
            {
                ThemeButton button = d as ThemeButton;
                button.subtract.IsChecked = true;
                button.BlendShapeState = AvatarBlendShapeStates.Neutral;
            }
        }

        public static readonly DependencyProperty IsHaveLinkInHintProperty = DependencyProperty.Register("IsHaveLinkInHint", typeof(bool), typeof(ThemeButton));

        private void RaiseEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(BlendShapeSelectionChangedEvent, this);
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Bubbles, so one handler on a container can serve every ThemeButton inside it.
        /// </summary>
        public static readonly RoutedEvent BlendShapeSelectionChangedEvent = EventManager.RegisterRoutedEvent("BlendShapeSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ThemeButton));

        public event RoutedEventHandler BlendShapeSelectionChanged
        {
            add { AddHandler(BlendShapeSelectionChangedEvent, value); }
            remove { RemoveHandler(BlendShapeSelectionChangedEvent, value); }
        }

        /// <summary>
        /// Raised with no explicit source, so RaiseEvent fills in this control as the source.
        /// </summary>
        public static readonly RoutedEvent EditEffectClickedEvent = EventManager.RegisterRoutedEvent("EditEffectClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ThemeButton));

        public event RoutedEventHandler EditEffectClicked
        {
            add { AddHandler(EditEffectClickedEvent, value); }
            remove { RemoveHandler(EditEffectClickedEvent, value); }
        }

        public AvatarBlendShapeStates BlendShapeState
        {
            get { return (AvatarBlendShapeStates)GetValue(BlendShapeStateProperty); }
            set
            {
                SetValue(BlendShapeStateProperty, value);
            }
        }

        public bool HaveHint
        {
            get { return (bool)GetValue(HaveHintProperty); }
            set { SetValue(HaveHintProperty, value); }
        }
        public static readonly DependencyProperty HaveHintProperty = DependencyProperty.Register("HaveHint", typeof(bool), typeof(ThemeButton));

        private UnsplashResult.UnsplashItem _UnsplashInfo;
        /// <summary>
        /// Setting the info also copies the photographer name into Author and sets IsUnsplash,
        /// which the credit links in the template depend on; the value is read straight away, so it
        /// must not be null.
        /// </summary>
        public UnsplashResult.UnsplashItem UnsplashInfo
        {
            get { return _UnsplashInfo; }
            set
            {
                _UnsplashInfo = value;
                Author = _UnsplashInfo.user.name;
                IsUnsplash = true;
            }
        }

        #region Animated Gif Part
        public string AnimationPath
        {
            get { return (string)GetValue(AnimationPathProperty); }
            set { SetValue(AnimationPathProperty, value); }
        }
        /// <summary>
        /// AffectsRender makes a change to the path or name trigger a re-render; PlayAnimatedGif
        /// reads the path only when the mouse enters.
        /// </summary>
        public static readonly DependencyProperty AnimationPathProperty = DependencyProperty.Register("AnimationPath", typeof(string), typeof(ThemeButton), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string AnimationName
        {
            get { return (string)GetValue(AnimationNameProperty); }
            set { SetValue(AnimationNameProperty, value); }
        }
        public static readonly DependencyProperty AnimationNameProperty = DependencyProperty.Register("AnimationName", typeof(string), typeof(ThemeButton), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Set true only once the hover media reports CanPause, and back to false on mouse leave,
        /// so bindings can keep the preview hidden until playback has started.
        /// </summary>
        public bool PlayingAnimation
        {
            get { return (bool)GetValue(PlayingAnimationProperty); }
            set { SetValue(PlayingAnimationProperty, value); }
        }
        public static readonly DependencyProperty PlayingAnimationProperty = DependencyProperty.Register("PlayingAnimation", typeof(bool), typeof(ThemeButton));

        public bool DefaultIdle
        {
            get { return (bool)GetValue(DefaultIdleProperty); }
            set { SetValue(DefaultIdleProperty, value); }
        }
        public static readonly DependencyProperty DefaultIdleProperty = DependencyProperty.Register("DefaultIdle", typeof(bool), typeof(ThemeButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Plain CLR properties with no change notification; an empty or null AnimationState turns
        /// off all hover handling.
        /// </summary>
        public string AnimationState { get; set; }
        public List<string> AnimationCategories { get; set; }
        #endregion //Animated Gif Part

        public bool HasAnimationState
        {
            get { return (bool)GetValue(HasAnimationStateProperty); }
            set { SetValue(HasAnimationStateProperty, value); }
        }
        public static readonly DependencyProperty HasAnimationStateProperty = DependencyProperty.Register("HasAnimationState", typeof(bool), typeof(ThemeButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        public bool IsFavorite
        {
            get { return (bool)GetValue(IsFavoriteProperty); }
            set { SetValue(IsFavoriteProperty, value); }
        }
        public static readonly DependencyProperty IsFavoriteProperty = DependencyProperty.Register("IsFavorite", typeof(bool), typeof(ThemeButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        public ThemeButton()
        {
            InitializeComponent();
        }

        public BitmapImage Thumbnail
        {
            get { return (BitmapImage)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        /// <summary>
        /// WPF bindings and SetValue skip this setter, so the expression reset below runs only when
        /// code assigns Selected through this property.
        /// </summary>
        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set
            {
                SetValue(SelectedProperty, value);

                // Deselecting stops the auto-revert timer and clears every expression toggle,
                // including neutral, so the tile comes back plain.
                if (!value)
                {
                    // Invoke runs the reset on the control's UI thread, because the toggles and
                    // the timer may only be touched there; it blocks the caller until the reset
                    // ends.
                    Dispatcher.Invoke(() =>
                    {
                        StopBlendShapesTimer();

                        BlendShapeState = AvatarBlendShapeStates.Neutral;

                        subtract.IsChecked = false;
                        sad.IsChecked = false;
                        angry.IsChecked = false;
                        happy.IsChecked = false;
                        surprised.IsChecked = false;
                    });
                }
            }
        }

        public bool EnableDelete
        {
            get { return (bool)GetValue(EnableDeleteProperty); }
            set { SetValue(EnableDeleteProperty, value); }
        }

        public bool EnableDownload
        {
            get { return (bool)GetValue(EnableDownloadProperty); }
            set { SetValue(EnableDownloadProperty, value); }
        }

        public bool EnableCloudMenu
        {
            get { return (bool)GetValue(EnableCloudMenuProperty); }
            set { SetValue(EnableCloudMenuProperty, value); }
        }

        public bool EnableEditEffect
        {
            get { return (bool)GetValue(EnableEditEffectProperty); }
            set { SetValue(EnableEditEffectProperty, value); }
        }

        public bool FreeItem
        {
            get { return (bool)GetValue(FreeItemProperty); }
            set { SetValue(FreeItemProperty, value); }
        }

        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        public bool IsLockOnly
        {
            get { return (bool)GetValue(IsLockOnlyProperty); }
            set { SetValue(IsLockOnlyProperty, value); }
        }

        public bool IsEncrypted
        {
            get { return (bool)GetValue(IsEncryptedProperty); }
            set { SetValue(IsEncryptedProperty, value); }
        }

        public bool IsDecryptedLocal
        {
            get { return (bool)GetValue(IsDecryptedLocalProperty); }
            set { SetValue(IsDecryptedLocalProperty, value); }
        }

        public bool IsUnsplash
        {
            get { return (bool)GetValue(IsUnsplashProperty); }
            set { SetValue(IsUnsplashProperty, value); }
        }

        public string Author
        {
            get { return (string)GetValue(AuthorProperty); }
            set { SetValue(AuthorProperty, value); }
        }

        public bool Importing
        {
            get { return (bool)GetValue(ImportingProperty); }
            set { SetValue(ImportingProperty, value); }
        }

        public bool HideImportingText
        {
            get { return (bool)GetValue(HideImportingTextProperty); }
            set { SetValue(HideImportingTextProperty, value); }
        }

        public bool IsAvatar
        {
            get { return (bool)GetValue(IsAvatarProperty); }
            set { SetValue(IsAvatarProperty, value); }
        }

        public bool IsShowBlendShapes
        {
            get { return (bool)GetValue(IsShowBlendShapesProperty); }
            set { SetValue(IsShowBlendShapesProperty, value); }
        }

        public bool IsHaveLinkInHint
        {
            get { return (bool)GetValue(IsHaveLinkInHintProperty); }
            set { SetValue(IsHaveLinkInHintProperty, value); }
        }

        /// <summary>
        /// Opens the photographer's profile; the link is built from UnsplashInfo and passed on only
        /// when it parses as an absolute http or https URI.
        /// </summary>
        private void btnAuthorLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null UnsplashInfo, user or links throws here and is swallowed by the empty
                // catch, so the click then does nothing.
                string link = UnsplashInfo.user.links.html + UNSPLASH_POSTFIX;
                Uri uri;
                if (Uri.TryCreate(link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp))
                {
                    Process.Start(link);
                }
            }
            catch { }
        }

        /// <summary>
        /// Opens the Unsplash home page with the same referral query; any failure to start the
        /// process is ignored.
        /// </summary>
        private void btnUnsplashLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("https://unsplash.com/?utm_source=Obneto_prod&utm_medium=referral");
            }
            catch { }
        }

        #region Animated Gif Handling
        /// <summary>
        /// Exists only while the mouse is over the animation grid: it is created in PlayAnimatedGif
        /// and closed and set to null in GrdAnimation_MouseLeave.
        /// </summary>
        public MediaElement AnimatedGif;

        /// <summary>
        /// Tears down the hover preview in order: clear the playing flag, stop the poll timer, stop
        /// and close the media, unhook MediaEnded and empty the host grid so no stale element stays
        /// visible.
        /// </summary>
        private void GrdAnimation_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(AnimationState))
            {
                PlayingAnimation = false;
                // The timer may already be stopped if the media opened before the mouse left; it
                // is set to null either way.
                if (null != AnimatedGifPlayTimer && AnimatedGifPlayTimer.IsEnabled)
                {
                    AnimatedGifPlayTimer.Stop();
                }
                AnimatedGifPlayTimer = null;
                if (null != AnimatedGif)
                {
                    AnimatedGif.Stop();
                    AnimatedGif.Close();
                    AnimatedGif.MediaEnded -= AnimatedGif_MediaEnded;
                    AnimatedGif = null;
                }
                // Clearing the children detaches the MediaElement from the visual tree; Close
                // before that releases the media source.
                grdAnimatedGif.Children.Clear();
            }
        }

        /// <summary>
        /// Hover playback starts only for items with an AnimationState; PlayAnimatedGif adds a
        /// further .gif check.
        /// </summary>
        private void GrdAnimation_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(AnimationState))
            {
                PlayAnimatedGif();
            }
        }

        /// <summary>
        /// Loops the preview by seeking to 1000 ms rather than 0 each time the media ends, so after
        /// the first pass the opening second is skipped.
        /// </summary>
        public void AnimatedGif_MediaEnded(object sender, RoutedEventArgs e)
        {
            if (null != AnimatedGif)
            {
                AnimatedGif.Position = TimeSpan.FromMilliseconds(1000);
                AnimatedGif.Play();
            }
        }

        /// <summary>
        /// Polls every 200 ms after playback starts until the media can pause, then stops itself.
        /// </summary>
        DispatcherTimer AnimatedGifPlayTimer;
        private void AnimatedGifPlayTimer_Tick(object sender, EventArgs e)
        {
            if (null != AnimatedGif && AnimatedGif.CanPause)
            {
                PlayingAnimation = true;
                AnimatedGifPlayTimer.Stop();
            }
        }
        #endregion

        /// <summary>
        /// A new timer is made on each expression check; StopBlendShapesTimer unhooks and stops the
        /// old one but leaves the field set.
        /// </summary>
        DispatcherTimer BlendShapesTimer;

        /// <summary>
        /// The expression toggle picked last; BlendShapeUnChecked and the timer compare against it,
        /// and SelectNeutral or the tick clears it.
        /// </summary>
        System.Windows.Controls.Primitives.ToggleButton CurrButton;

        /// <summary>
        /// Makes the expression toggles act as a radio group: the sender becomes CurrButton before
        /// the others are unchecked, so when their uncheck handlers run the names differ and they
        /// do not send the state back to Neutral.
        /// </summary>
        private void BlendShapeChecked(object sender, RoutedEventArgs e)
        {
            CurrButton = (System.Windows.Controls.Primitives.ToggleButton)sender;
            string name = CurrButton.Name;
            switch (name)
            {
                case "surprised":
                    BlendShapeState = AvatarBlendShapeStates.Surprised;

                    subtract.IsChecked = false;
                    angry.IsChecked = false;
                    sad.IsChecked = false;
                    happy.IsChecked = false;
                    break;
                case "angry":
                    subtract.IsChecked = false;
                    surprised.IsChecked = false;
                    sad.IsChecked = false;
                    happy.IsChecked = false;

                    BlendShapeState = AvatarBlendShapeStates.Angry;

                    break;
                case "sad":
                    subtract.IsChecked = false;
                    angry.IsChecked = false;
                    surprised.IsChecked = false;
                    happy.IsChecked = false;

                    BlendShapeState = AvatarBlendShapeStates.Sad;
                    break;
                case "happy":
                    subtract.IsChecked = false;
                    angry.IsChecked = false;
                    sad.IsChecked = false;
                    surprised.IsChecked = false;

                    BlendShapeState = AvatarBlendShapeStates.Happy;

                    break;
            }

            // Any running auto-revert countdown is dropped so that switching from, for example,
            // sad to happy restarts the full 10 seconds.
            if (null != BlendShapesTimer)
            {
                StopBlendShapesTimer();
            }
            // A sender name not in the switch changes no state and unchecks nothing, but still
            // starts this countdown.
            BlendShapesTimer = new DispatcherTimer();
            BlendShapesTimer.Interval = TimeSpan.FromSeconds(10);
            BlendShapesTimer.Tick += BlendShapeTimer_Tick;

            BlendShapesTimer.Start();
        }

        /// <summary>
        /// Only unchecking the toggle that is current returns to neutral; unchecks caused by
        /// BlendShapeChecked clearing the other toggles are ignored by the name check.
        /// </summary>
        private void BlendShapeUnChecked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Primitives.ToggleButton button = sender as System.Windows.Controls.Primitives.ToggleButton;
            if (null != CurrButton && button.Name == CurrButton.Name)
            {
                SelectNeutral();
            }
        }

        /// <summary>
        /// After 10 seconds of one expression, reverts to neutral by unchecking the current toggle,
        /// checking the neutral toggle and resetting the state, then stops the timer so it fires
        /// once.
        /// </summary>
        private void BlendShapeTimer_Tick(object sender, EventArgs e)
        {
            if (null != CurrButton)
            {
                // CurrButton is still set while it is unchecked here and is cleared only
                // afterwards.
                CurrButton.IsChecked = false;
                subtract.IsChecked = true;
                CurrButton = null;

                BlendShapeState = AvatarBlendShapeStates.Neutral;
                StopBlendShapesTimer();
            }
        }

        /// <summary>
        /// The neutral toggle's click handler; the neutral toggle itself is left as the click set
        /// it.
        /// </summary>
        private void Neutral_Click(object sender, RoutedEventArgs e)
        {
            SelectNeutral();
        }

        /// <summary>
        /// Unhooks Tick before stopping, so a tick already queued cannot call BlendShapeTimer_Tick
        /// on a timer that has been dropped.
        /// </summary>
        private void StopBlendShapesTimer()
        {
            if (null != BlendShapesTimer)
            {
                BlendShapesTimer.Tick -= BlendShapeTimer_Tick;
                BlendShapesTimer.Stop();
            }
        }

        /// <summary>
        /// Clears the four expression toggles and the current pointer, sets Neutral and cancels the
        /// countdown; the neutral toggle's own check state is not changed here.
        /// </summary>
        private void SelectNeutral()
        {
            CurrButton = null;

            angry.IsChecked = false;
            sad.IsChecked = false;
            surprised.IsChecked = false;
            happy.IsChecked = false;

            BlendShapeState = AvatarBlendShapeStates.Neutral;
            StopBlendShapesTimer();
        }

        /// <summary>
        /// Exposes the edit button as the bubbling EditEffectClicked event so the owner decides how
        /// to open the editor.
        /// </summary>
        private void RaiseEditEffectRoutedEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(EditEffectClickedEvent);
            RaiseEvent(args);
        }

        private void EditEffect_Click(object sender, RoutedEventArgs e)
        {
            RaiseEditEffectRoutedEvent();
        }

        /// <summary>
        /// Marks clicks inside the popup as handled so they stop bubbling to ancestors that would
        /// also treat them as a click on the tile.
        /// </summary>
        private void PART_Popup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Poll timer that lives only while a linked hint popup is open.
        /// </summary>
        DispatcherTimer ShowToolTipDispatcher;
        /// <summary>
        /// Hints with a link start a 5-second poll each time they open, so the popup is not closed
        /// by this code while the pointer is still on the hint icon or inside the popup.
        /// </summary>
        private void PART_Popup_Opened(object sender, EventArgs e)
        {
            if (IsHaveLinkInHint)
            {
                // An earlier poll still running is unhooked and stopped before its field is
                // replaced, so two timers never close the same popup.
                if (null != ShowToolTipDispatcher && ShowToolTipDispatcher.IsEnabled)
                {
                    ShowToolTipDispatcher.Tick -= ShowToolTipDispatcher_Tick;
                    ShowToolTipDispatcher.Stop();
                }

                ShowToolTipDispatcher = new DispatcherTimer();
                ShowToolTipDispatcher.Interval = TimeSpan.FromSeconds(5);
                ShowToolTipDispatcher.Tick += ShowToolTipDispatcher_Tick;

                ShowToolTipDispatcher.Start();
            }
        }

        /// <summary>
        /// Repeats every 5 seconds: stops if the popup has already closed, and otherwise closes it
        /// only when the mouse is over neither the hint image nor the popup content.
        /// </summary>
        private void ShowToolTipDispatcher_Tick(object sender, EventArgs e)
        {
            if (!PART_Popup.IsOpen)
            {
                ShowToolTipDispatcher.Tick -= ShowToolTipDispatcher_Tick;
                ShowToolTipDispatcher.Stop();
                return;
            }

            //check is mouse out of hint control
            if (PART_Popup.IsOpen && !IsMouseHoverControl(HintImg, this) && !IsMouseHoverControl(stackContent, contentControl))
            {
                // Closing also ends the poll, so the next PART_Popup_Opened starts from a fresh
                // timer.
                PART_Popup.IsOpen = false;
                ShowToolTipDispatcher.Tick -= ShowToolTipDispatcher_Tick;
                ShowToolTipDispatcher.Stop();
            }
        }

        /// <summary>
        /// Maps the element's rendered rectangle into the parent's coordinates and tests the
        /// current mouse position there; TransformToAncestor requires parent to be a visual
        /// ancestor of ul.
        /// </summary>
        private bool IsMouseHoverControl(UIElement ul, UIElement parent)
        {
            // The rectangle starts at the element's own origin with its RenderSize, so an element
            // not yet laid out has zero size and never contains the mouse.
            Rect bounds = ul.TransformToAncestor(parent).TransformBounds(new Rect(0.0, 0.0, ul.RenderSize.Width, ul.RenderSize.Height));

            return bounds.Contains(Mouse.GetPosition(parent));
        }

        /// <summary>
        /// Builds a fresh MediaElement for the hover preview and a 200 ms poll that reports when
        /// playback has actually begun.
        /// </summary>
        private void PlayAnimatedGif()
        {
            // The extension compare is exact and case-sensitive, so only a path ending in
            // lowercase .gif plays; a null or empty path is skipped.
            if (Path.GetExtension(AnimationPath) == ".gif")
            {
                // The poll is created before the media so AnimatedGifPlayTimer_Tick never sees a
                // null timer once it runs.
                AnimatedGifPlayTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(200) };
                AnimatedGifPlayTimer.Tick += AnimatedGifPlayTimer_Tick;

                // new Uri needs an absolute path or URI; LoadedBehavior Play starts playback as
                // soon as the element enters the tree, and Manual unload behavior leaves stopping
                // to the mouse-leave code.
                AnimatedGif = new MediaElement()
                {
                    Stretch = Stretch.UniformToFill,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Source = new Uri(AnimationPath),
                    LoadedBehavior = MediaState.Play,
                    UnloadedBehavior = MediaState.Manual,
                    ScrubbingEnabled = true
                };
                // Hooked here and unhooked in GrdAnimation_MouseLeave, so every element built here
                // is paired with one removal.
                AnimatedGif.MediaEnded += AnimatedGif_MediaEnded;

                // Adding the element to the grid is what loads it, and with it starts playback.
                grdAnimatedGif.Children.Add(AnimatedGif);

                AnimatedGifPlayTimer.Start();
            }
        }
    }
}
