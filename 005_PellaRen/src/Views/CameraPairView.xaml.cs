/*
 * Lets the user drag a region-of-interest rectangle on either camera's preview overlay, shows it
 * live while dragging, and applies or clears it through the view model; it also sets each camera's
 * exposure and the raw image read offset. A mouse down on an overlay converts the pointer from
 * element units to bitmap pixels, stores a start point and starts a 60 ms timer. Mouse moves
 * update the current point and a coordinates popup, and each timer tick redraws a bordered
 * rectangle on the UI thread. Mouse up stops the timer, puts the start point at the top-left, and
 * draws the rectangle that GetMinValidROIRect returns; the Apply and Cancel buttons then send that
 * rectangle, or a clear, to the view model. Drawing only starts when Type is CameraVerify or None,
 * Freeze is false and that camera's ROI is not yet applied. The view stays in the view model's
 * Observers only while it is visible.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using PellaRen.Common.Models.Utilities;
using PellaRen.Common.ViewModels;
using DevExpress.Xpf.Editors;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
using UserControl = System.Windows.Controls.UserControl;

namespace PellaRen.Views
{
    /// <summary>
    ///   Interaction logic for CameraPairView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class CameraPairView : UserControl
    {
        /// <summary>
        /// The interval is 1000 / 1000.0 * 60 = 60 ms. System.Timers.Timer raises Elapsed on a
        /// thread-pool thread, so TimerOnElapsed has to marshal its drawing onto the UI thread.
        /// </summary>
        private readonly Timer timer = new Timer(1000 / 1000.0 * 60);

        private readonly Timer calibrateTimer = new Timer(1000 / 1000.0 * 60);

        /// <summary>
        /// The current and start points hold overlay bitmap pixel coordinates, already scaled from
        /// element units by the mouse handlers. Until mouse up they may lie in any corner order.
        /// </summary>
        private Point currentPointA;

        private Point currentPointB;

        /// <summary>
        /// drawingA and drawingB tell which overlay the current drag belongs to; mouse down sets
        /// exactly one of them. TimerOnElapsed draws on B whenever drawingA is false.
        /// </summary>
        private bool drawingA;

        private bool drawingB;

        /// <summary>
        /// Set by a mouse down that starts a drag and cleared on mouse up. Each timer tick does
        /// nothing while it is false.
        /// </summary>
        private bool isMouseDown;

        private Point startPointA;

        private Point startPointB;

        /// <summary>
        /// Shared by all four Apply and Cancel handlers, which return at once while it is true.
        /// </summary>
        private bool adjustingROI = false;

        /// <summary>
        /// Either "A" or "B". It is passed to ViewModel.SetExposure and chosen by the two Exposure
        /// buttons.
        /// </summary>
        private string exposureCamera = "A";

        /// <summary>
        /// Defines a simple type so this pair view can remain generic and be reused within the UI task
        /// </summary>
        public CameraPairViewType Type
        {
            get { return (CameraPairViewType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets this object's ViewModel.
        /// </summary>
        private CameraPairPreviewViewModel ViewModel { get { return DataContext as CameraPairPreviewViewModel; } set { DataContext = value; } }

        /// <summary>
        /// The <see cref="TypeProperty" />
        /// </summary>
        public static readonly DependencyProperty
            TypeProperty = DependencyProperty.Register(
            nameof(Type),
            typeof(CameraPairViewType),
            typeof(CameraPairView),
            new PropertyMetadata(CameraPairViewType.None, TypeChangedCallback));

        public bool ROIBoxDrawn = false;

        /// <summary>
        ///   Initializes a new instance of the
        ///   <see
        ///     cref="CameraPairView" />
        ///   class.
        /// </summary>
        public CameraPairView()
        {
            InitializeComponent();
            // The calibrate timer has the same 60 ms interval as the drawing timer, but its own
            // Elapsed handler.
            timer.Elapsed += TimerOnElapsed;
            calibrateTimer.Elapsed += CalibrateTimerOnElapsed;
            SetupClickEvents();

            // The cursors are chosen once, from whatever Type holds while the constructor runs.
            // TypeChangedCallback does not update them later.
            RoiOverlayA.Cursor = Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None
                ? Cursors.Pen
                : Cursors.Arrow;
            RoiOverlayB.Cursor = Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None
                ? Cursors.Pen
                : Cursors.Arrow;
        }

        private static void TypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Callbacks for any other kind of object are ignored.
            var cameraPairView = obj as CameraPairView;
            if (cameraPairView == null)
            {
                return;
            }

            cameraPairView.Type = (CameraPairViewType)e.NewValue;
        }

        private void SetupClickEvents()
        {
            ROIAApplyButton.Click += ROIAApplyButton_Click;
            ROIACancelButton.Click += ROIACancelButton_Click;
            ROIBApplyButton.Click += ROIBApplyButton_Click;
            ROIBCancelButton.Click += ROIBCancelButton_Click;
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Dispatcher.Invoke blocks this pool thread until the drawing has run on the UI
            // thread. That is why the lambda checks isMouseDown a second time.
            if (isMouseDown)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The mouse may have been released while this waited for the UI thread.
                    if (!isMouseDown)
                        return;
                    if (drawingA)
                    {
                        var p1 = new Point();
                        var p2 = new Point();
                        // This puts the corners in order so p1 is top-left and p2 is bottom-right.
                        // For example, start (200, 50) and current (100, 150) give p1 (100, 50)
                        // and p2 (200, 150).
                        if (startPointA.X <= currentPointA.X)
                        {
                            p1.X = startPointA.X;
                            p2.X = currentPointA.X;
                        }
                        else
                        {
                            p1.X = currentPointA.X;
                            p2.X = startPointA.X;
                        }
                        if (startPointA.Y <= currentPointA.Y)
                        {
                            p1.Y = startPointA.Y;
                            p2.Y = currentPointA.Y;
                        }
                        else
                        {
                            p1.Y = currentPointA.Y;
                            p2.Y = startPointA.Y;
                        }
                        // Clearing first removes the previous tick's rectangle, so only the latest
                        // drag shape is shown. Each FillRectangle call takes two corner
                        // coordinates, not a width and height.
                        ViewModel.RoiOverlayA.Clear();
                        // A magenta area 12 px larger on every side is filled first. Then the
                        // inner rectangle is filled with a fully transparent color, which leaves a
                        // 12 px magenta frame around the dragged area.
                        ViewModel.RoiOverlayA.FillRectangle((int)p1.X - 12, (int)p1.Y - 12, (int)p2.X + 12, (int)p2.Y + 12, System.Windows.Media.Colors.Magenta);
                        ViewModel.RoiOverlayA.FillRectangle((int)p1.X, (int)p1.Y, (int)p2.X, (int)p2.Y, Color.FromArgb(0, 0, 0, 0));
                    }
                    else
                    {
                        var p1 = new Point();
                        var p2 = new Point();
                        if (startPointB.X <= currentPointB.X)
                        {
                            p1.X = startPointB.X;
                            p2.X = currentPointB.X;
                        }
                        else
                        {
                            p1.X = currentPointB.X;
                            p2.X = startPointB.X;
                        }
                        if (startPointB.Y <= currentPointB.Y)
                        {
                            p1.Y = startPointB.Y;
                            p2.Y = currentPointB.Y;
                        }
                        else
                        {
                            p1.Y = currentPointB.Y;
                            p2.Y = startPointB.Y;
                        }
                        ViewModel.RoiOverlayB.Clear();
                        ViewModel.RoiOverlayB.FillRectangle((int)p1.X - 12, (int)p1.Y - 12, (int)p2.X + 12, (int)p2.Y + 12, System.Windows.Media.Colors.Magenta);
                        ViewModel.RoiOverlayB.FillRectangle((int)p1.X, (int)p1.Y, (int)p2.X, (int)p2.Y, Color.FromArgb(0, 0, 0, 0));
                    }
                });
            }
        }

        private void CameraARoiOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A frozen view ignores new drags on this overlay.
            if (ViewModel.Freeze)
            {
                return;
            }

            // The Apply button is disabled even when Type then rules out drawing. It is only
            // enabled again when a mouse up produces an accepted rectangle.
            ViewModel.RoiAApplyButtonEnabled = false;

            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                if (ViewModel.ROIAApplied)
                {
                    return;
                }

                // This ratio maps element units to bitmap pixels. For example, a 2448 px wide
                // bitmap shown 612 units wide gives a ratio of 4.0, so a click at X = 100 becomes
                // X = 400.
                double ExpansionRatioX = ViewModel.RoiOverlayA.PixelWidth / RoiOverlayA.ActualWidth;
                double ExpansionRatioY = ViewModel.RoiOverlayA.PixelHeight / RoiOverlayA.ActualHeight;

                drawingA = true;
                drawingB = false;
                isMouseDown = true;
                startPointA = e.GetPosition(RoiOverlayA);
                startPointA = new Point(startPointA.X * ExpansionRatioX, startPointA.Y * ExpansionRatioY);
                CoordsPopup.IsOpen = true;
                timer.Start();
                // Any mouse capture on RoiOverlayA is released, so the later move and up events
                // reach this overlay only while the pointer is over it.
                RoiOverlayA.ReleaseMouseCapture();
            }
        }

        private void CameraARoiOverlay_OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                // Moves are ignored unless a drag on A is in progress and the left button is still
                // held.
                if (isMouseDown && drawingA && e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    if (ViewModel.ROIAApplied)
                    {
                        return;
                    }

                    double ExpansionRatioX = ViewModel.RoiOverlayA.PixelWidth / RoiOverlayA.ActualWidth;
                    double ExpansionRatioY = ViewModel.RoiOverlayA.PixelHeight / RoiOverlayA.ActualHeight;

                    currentPointA = e.GetPosition(RoiOverlayA);
                    currentPointA = new Point(currentPointA.X * ExpansionRatioX, currentPointA.Y * ExpansionRatioY);

                    // rectangleSizeX is the absolute horizontal span in bitmap pixels and is
                    // compared against the camera's maximum image width.
                    double rectangleSizeX = currentPointA.X - startPointA.X;
                    if (rectangleSizeX < 0) rectangleSizeX *= -1;

                    int cameraWidth = ViewModel.CameraPair.CameraA.CameraSettings.MaxImageSize.Width;

                    if (rectangleSizeX > cameraWidth)
                    {
                        currentPointA.X = cameraWidth - startPointA.X;
                    }

                    // W and H are current minus start and are not yet ordered, so they show as
                    // negative while the drag goes left or up.
                    CoordsText.Text = "X: " + startPointA.X.ToString("0.00") + " Y: " + startPointA.Y.ToString("0.00") + "\nW: " + (currentPointA.X - startPointA.X).ToString("0.00") + " H: " + (currentPointA.Y - startPointA.Y).ToString("0.00");
                    // The popup follows the pointer, offset 45 right and 25 down, measured
                    // relative to CameraPairGrid.
                    CoordsPopup.HorizontalOffset = e.GetPosition(CameraPairGrid).X + 45;
                    CoordsPopup.VerticalOffset = e.GetPosition(CameraPairGrid).Y + 25;
                }
            }
        }

        private async void CameraARoiOverlay_OnMouseUp(object sender, MouseEventArgs e)
        {
            if ((Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) && drawingA)
            {
                if (ViewModel.ROIAApplied)
                    return;

                drawingA = false;
                drawingB = false;
                // isMouseDown is cleared before the timer stops. A tick already queued on the
                // dispatcher then returns without clearing the overlay and drawing over the final
                // rectangle below.
                isMouseDown = false;
                timer.Stop();

                // This swaps per axis so startPointA becomes the top-left corner and the width and
                // height passed on are not negative. For example, start (300, 200) and current
                // (100, 50) become start (100, 50) and current (300, 200). Apply later reuses
                // these ordered points.
                if (currentPointA.X < startPointA.X)
                {
                    var temp = currentPointA;
                    currentPointA.X = startPointA.X;
                    startPointA.X = temp.X;
                }
                if (currentPointA.Y < startPointA.Y)
                {
                    var temp = currentPointA;
                    currentPointA.Y = startPointA.Y;
                    startPointA.Y = temp.Y;
                }

                int maxWidth = ViewModel.CameraPair.CameraA.CameraSettings.MaxImageSize.Width;
                int maxHeight = ViewModel.CameraPair.CameraA.CameraSettings.MaxImageSize.Height;

                // The rectangle is built from the ordered corner, the width and height, and the
                // camera's maximum image size. The same call is repeated in ROIAApplyButton_Click,
                // so what is applied matches what is drawn here.
                Rectangle minCircRect = CameraPairPreviewViewModel.GetMinValidROIRect(startPointA.X, startPointA.Y, currentPointA.X - startPointA.X, currentPointA.Y - startPointA.Y, maxWidth, maxHeight);

                // When the returned rectangle has X or Y of 0 or less, Apply stays disabled from
                // the mouse down, Clear is left unchanged and the popup stays open. The frame
                // further down is drawn in either case.
                if (minCircRect.X > 0 && minCircRect.Y > 0)
                {
                    // The whole overlay is first filled with black at alpha 128. The later fills
                    // then act on the returned rectangle.
                    ViewModel.RoiOverlayA.FillRectangle(0, 0, maxWidth, maxHeight, System.Windows.Media.Color.FromArgb(128, 0, 0, 0));
                    ViewModel.RoiOverlayA.FillRectangle(minCircRect.X + 6, minCircRect.Y + 6, minCircRect.X + minCircRect.Width - 6, minCircRect.Y + minCircRect.Height - 6, Colors.DarkMagenta);
                    ViewModel.RoiOverlayA.FillRectangle(minCircRect.X, minCircRect.Y, minCircRect.X + minCircRect.Width, minCircRect.Y + minCircRect.Height, Color.FromArgb(0, 0, 0, 0));

                    ViewModel.RoiAApplyButtonEnabled = true;
                    ViewModel.RoiAClearButtonEnabled = true;
                    CoordsPopup.IsOpen = false;
                }

                Rectangle correctedFrameSizeA = minCircRect;

                // An opaque frame 6 px wide is drawn around the returned rectangle, and its inside
                // is filled with a transparent color.
                ViewModel.RoiOverlayA.FillRectangle(correctedFrameSizeA.X - 6, correctedFrameSizeA.Y - 6, correctedFrameSizeA.X + correctedFrameSizeA.Width + 6, correctedFrameSizeA.Y + correctedFrameSizeA.Height + 6, Color.FromArgb(0xff, 0xca, 0xdb, 0x3e));
                ViewModel.RoiOverlayA.FillRectangle(correctedFrameSizeA.X, correctedFrameSizeA.Y, correctedFrameSizeA.X + correctedFrameSizeA.Width, correctedFrameSizeA.Y + correctedFrameSizeA.Height, Color.FromArgb(0, 0, 0, 0));
            }
        }

        private void CameraBRoiOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Freeze)
            {
                return;
            }

            ViewModel.RoiBApplyButtonEnabled = false;

            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                if (ViewModel.ROIBApplied)
                {
                    return;
                }

                double ExpansionRatioX = ViewModel.RoiOverlayB.PixelWidth / RoiOverlayB.ActualWidth;
                double ExpansionRatioY = ViewModel.RoiOverlayB.PixelHeight / RoiOverlayB.ActualHeight;

                drawingB = true;
                drawingA = false;
                isMouseDown = true;
                startPointB = e.GetPosition(RoiOverlayB);
                startPointB = new Point(startPointB.X * ExpansionRatioX, startPointB.Y * ExpansionRatioY);
                CoordsPopup.IsOpen = true;
                timer.Start();
                RoiOverlayB.ReleaseMouseCapture();
            }
        }

        private void CameraBRoiOverlay_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                if (isMouseDown && drawingB && e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    if (ViewModel.ROIBApplied)
                    {
                        return;
                    }

                    double ExpansionRatioX = ViewModel.RoiOverlayB.PixelWidth / RoiOverlayB.ActualWidth;
                    double ExpansionRatioY = ViewModel.RoiOverlayB.PixelHeight / RoiOverlayB.ActualHeight;

                    currentPointB = e.GetPosition(RoiOverlayB);
                    currentPointB = new Point(currentPointB.X * ExpansionRatioX, currentPointB.Y * ExpansionRatioY);

                    double rectangleSizeX = currentPointB.X - startPointB.X;
                    if (rectangleSizeX < 0) rectangleSizeX *= -1;

                    int cameraWidth = ViewModel.CameraPair.CameraB.CameraSettings.MaxImageSize.Width;

                    if (rectangleSizeX > cameraWidth)
                    {
                        currentPointB.X = cameraWidth - startPointB.X;
                    }

                    CoordsText.Text = "X: " + startPointB.X.ToString("0.00") + " Y: " + startPointB.Y.ToString("0.00") + "\nW: " + (currentPointB.X - startPointB.X).ToString("0.00") + " H: " + (currentPointB.Y - startPointB.Y).ToString("0.00");
                    CoordsPopup.HorizontalOffset = e.GetPosition(CameraPairGrid).X + 45;
                    CoordsPopup.VerticalOffset = e.GetPosition(CameraPairGrid).Y + 25;
                }
            }
        }

        private async void CameraBRoiOverlay_OnMouseUp(object sender, MouseEventArgs e)
        {
            if ((Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) && drawingB)
            {
                if (ViewModel.ROIBApplied)
                    return;

                drawingB = false;
                drawingA = false;
                isMouseDown = false;
                timer.Stop();

                if (currentPointB.X < startPointB.X)
                {
                    var temp = currentPointB;
                    currentPointB.X = startPointB.X;
                    startPointB.X = temp.X;
                }
                if (currentPointB.Y < startPointB.Y)
                {
                    var temp = currentPointB;
                    currentPointB.Y = startPointB.Y;
                    startPointB.Y = temp.Y;
                }

                int maxWidth = ViewModel.CameraPair.CameraB.CameraSettings.MaxImageSize.Width;
                int maxHeight = ViewModel.CameraPair.CameraB.CameraSettings.MaxImageSize.Height;

                Rectangle minCircRect = CameraPairPreviewViewModel.GetMinValidROIRect(startPointB.X, startPointB.Y, currentPointB.X - startPointB.X, currentPointB.Y - startPointB.Y, maxWidth, maxHeight);
                // Camera B's mouse up tests the ordered corner currentPointB rather than the
                // returned rectangle before it enables the buttons and closes the popup. Apart
                // from that, it matches camera A's mouse up step by step.
                if (currentPointB.X > 0 && currentPointB.Y > 0)
                {
                    ViewModel.RoiOverlayB.FillRectangle(0, 0, maxWidth, maxHeight, System.Windows.Media.Color.FromArgb(128, 0, 0, 0));
                    ViewModel.RoiOverlayB.FillRectangle(minCircRect.X + 6, minCircRect.Y + 6, minCircRect.X + minCircRect.Width - 6, minCircRect.Y + minCircRect.Height - 6, Colors.DarkMagenta);
                    ViewModel.RoiOverlayB.FillRectangle(minCircRect.X, minCircRect.Y, minCircRect.X + minCircRect.Width, minCircRect.Y + minCircRect.Height, Color.FromArgb(0, 0, 0, 0));

                    ViewModel.RoiBApplyButtonEnabled = true;
                    ViewModel.RoiBClearButtonEnabled = true;
                    CoordsPopup.IsOpen = false;
                }

                Rectangle correctedFrameSizeB = minCircRect;

                ViewModel.RoiOverlayB.FillRectangle(correctedFrameSizeB.X - 6, correctedFrameSizeB.Y - 6, correctedFrameSizeB.X + correctedFrameSizeB.Width + 6, correctedFrameSizeB.Y + correctedFrameSizeB.Height + 6, Color.FromArgb(0xff, 0xca, 0xdb, 0x3e));
                ViewModel.RoiOverlayB.FillRectangle(correctedFrameSizeB.X, correctedFrameSizeB.Y, correctedFrameSizeB.X + correctedFrameSizeB.Width, correctedFrameSizeB.Y + correctedFrameSizeB.Height, Color.FromArgb(0, 0, 0, 0));
            }
        }

        /// <summary>
        /// Sends camera A's ROI. adjustingROI makes the handler ignore a click that arrives while
        /// an apply or clear is already in progress.
        /// </summary>
        private void ROIAApplyButton_Click(Object sender, RoutedEventArgs e)
        {
            if (adjustingROI)
                return;

            adjustingROI = true;

            // Applying sets Freeze to false, so the overlays accept mouse downs again.
            ViewModel.Freeze = false;
            // FindResource throws when no resource with this key is found in scope.
            SolidColorBrush newEzmBrushA = (SolidColorBrush)FindResource("NewEZMColor");

            int maxWidth = ViewModel.CameraPair.CameraA.CameraSettings.MaxImageSize.Width;
            int maxHeight = ViewModel.CameraPair.CameraA.CameraSettings.MaxImageSize.Height;

            // The rectangle is rebuilt from the points stored and ordered at mouse up. After a
            // Cancel those points are both (0, 0).
            Rectangle minCircRect = CameraPairPreviewViewModel.GetMinValidROIRect(startPointA.X, startPointA.Y, currentPointA.X - startPointA.X, currentPointA.Y - startPointA.Y, maxWidth, maxHeight);

            ViewModel.ApplyUserROI("A", minCircRect, newEzmBrushA.Color);

            adjustingROI = false;
        }

        private void ROIACancelButton_Click(Object sender, RoutedEventArgs e)
        {
            if (adjustingROI)
                return;

            ViewModel.Freeze = false;
            // The points are reset to (0, 0), so an Apply with no new drag passes a zero-sized
            // origin rectangle.
            startPointA = new Point();
            currentPointA = new Point();
            ViewModel.ClearROI("A");

            adjustingROI = false;
        }

        private void ROIBApplyButton_Click(Object sender, RoutedEventArgs e)
        {
            if (adjustingROI)
                return;

            // These steps mirror the camera A apply, using camera B's points, image size and the
            // ROI name "B".
            ViewModel.Freeze = false;
            SolidColorBrush newEzmBrushB = (SolidColorBrush)FindResource("NewEZMColor");

            int maxWidth = ViewModel.CameraPair.CameraB.CameraSettings.MaxImageSize.Width;
            int maxHeight = ViewModel.CameraPair.CameraB.CameraSettings.MaxImageSize.Height;

            Rectangle minCircRect = CameraPairPreviewViewModel.GetMinValidROIRect(startPointB.X, startPointB.Y, currentPointB.X - startPointB.X, currentPointB.Y - startPointB.Y, maxWidth, maxHeight);
            ViewModel.ApplyUserROI("B", minCircRect, newEzmBrushB.Color);

            adjustingROI = false;
        }

        private void ROIBCancelButton_Click(Object sender, RoutedEventArgs e)
        {
            if (adjustingROI)
                return;

            ViewModel.Freeze = false;
            startPointB = new Point();
            currentPointB = new Point();
            ViewModel.ClearROI("B");

            adjustingROI = false;
        }

        private void CameraACalibrationOverlay_OnMouseDown(Object sender, MouseButtonEventArgs e) { }
        private void CameraACalibrationOverlay_OnMouseMove(Object sender, MouseEventArgs e) { }
        private void CameraACalibrationOverlay_OnMouseUp(Object sender, MouseButtonEventArgs e) { }

        private void CameraBCalibrationOverlay_OnMouseDown(Object sender, MouseButtonEventArgs e) { }
        private void CameraBCalibrationOverlay_OnMouseMove(Object sender, MouseEventArgs e) { }
        private void CameraBCalibrationOverlay_OnMouseUp(Object sender, MouseButtonEventArgs e) { }

        private void CalibrateTimerOnElapsed(Object sender, ElapsedEventArgs elapsedEventArgs) { }

        private void CameraPairView_OnLoaded(Object sender, RoutedEventArgs e) { }
        /// <summary>
        /// Sets the exposure of the camera last picked with its Exposure button (A at first).
        /// </summary>
        private void Slider_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // This handler can run before a view model is set as DataContext, so it returns when
            // there is none.
            if (ViewModel == null)
                return;
            ViewModel.SetExposure(exposureCamera, e.NewValue);
            // Both labels are read back from the camera settings after the call, so they show the
            // stored exposures rounded to whole numbers, not the raw slider value.
            ExposCamAText.Text = "Exposure A: " + ViewModel.CameraPair.CameraA.CameraSettings.Exposure.ToString("0");
            ExposCamBText.Text = "Exposure B: " + ViewModel.CameraPair.CameraB.CameraSettings.Exposure.ToString("0");
        }

        /// <summary>
        /// The Exposure buttons do nothing while the view has no camera pair.
        /// </summary>
        private void ExposureA_OnClick(Object sender, RoutedEventArgs e)
        {
            if (ViewModel?.CameraPair == null)
                return;
            // exposureCamera is set before the slider moves. If the value changes,
            // Slider_ValueChanged then writes the picked camera's own exposure back to that same
            // camera, not to the camera picked before.
            exposureCamera = "A";
            ExposureSlider.Value = ViewModel.CameraPair.CameraA.CameraSettings.Exposure;
        }

        private void ExposureB_OnClick(Object sender, RoutedEventArgs e)
        {
            if (ViewModel?.CameraPair == null)
                return;
            exposureCamera = "B";
            ExposureSlider.Value = ViewModel.CameraPair.CameraB.CameraSettings.Exposure;
        }

        /// <summary>
        /// Sets where raw image memory is read from. On empty or non-numeric text neither value
        /// changes.
        /// </summary>
        private void Apply_Click(Object sender, RoutedEventArgs e)
        {
            // Both boxes must parse as int before either value is written.
            if (!int.TryParse(ImgOffsBox.Text, out int pointer) || !int.TryParse(StrideBox.Text, out int stride))
                return;

            // The offset and stride are written under the same lock, so code that reads them under
            // DIM_LOCK sees either both old values or both new ones.
            lock (ImageUtilities.DIM_LOCK)
            {
                ImageUtilities.IMG_PTR_OFFS = pointer;
                ImageUtilities.IMG_PTR_STRIDE = stride;
            }
        }

        private void cameraview_DataContextChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // The view is removed from the old view model's Observers, so that view model no
            // longer refers to it.
            if (e.OldValue is CameraPairPreviewViewModel oldValue)
            {
                oldValue.Observers.Remove(this);
            }

            if (e.NewValue is CameraPairPreviewViewModel newValue)
            {
                // A view that is not visible is not added here. UserControl_IsVisibleChanged adds
                // it once it becomes visible, but LoadScaleSettings is only called on this path.
                if (IsVisible)
                {
                    newValue.Observers.Add(this);
                    newValue.AppSettingsViewModel?.LoadScaleSettings();
                }
            }
        }

        private void UserControl_IsVisibleChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            // Together with the DataContext handler, this keeps the view in Observers only while
            // it is visible. Nothing happens while DataContext is not a
            // CameraPairPreviewViewModel.
            if (ViewModel is { })
            {
                if (IsVisible)
                {
                    ViewModel.Observers.Add(this);
                }
                else
                {
                    ViewModel.Observers.Remove(this);
                }
            }
        }
    }
}
