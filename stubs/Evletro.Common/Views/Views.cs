// Stands in for the vendor framework library: common controls (button, snackbar, wrap layout, images, thickness helper).
using System;
using System.Linq;
using Xamarin.Forms;

namespace Com.Evletro.Common.Views
{
    public static class MentzThickness
    {
        public static Thickness Thickness(double left, double top, double right, double bottom) => new Thickness(left, top, right, bottom);

        public static Thickness Thickness(double uniformSize) => new Thickness(uniformSize);
    }

    /// <summary>The thickness helper under its newer name; hands on to MentzThickness.</summary>
    public static class EvletroThickness
    {
        public static Thickness Thickness(double left, double top, double right, double bottom) => MentzThickness.Thickness(left, top, right, bottom);
    }

    public class EvletroListView : ListView
    {
        public EvletroListView() : base(ListViewCachingStrategy.RetainElement)
        {
        }
    }

    public class MentzButton : ContentView
    {
        public enum ButtonShape { ROUNDED, SQUARE, BUTTON_CORNER_RADIUS }

        private readonly Button _button;
        private string _text;
        private bool _isTextToUpper;

        public event EventHandler Clicked;

        public MentzButton(string text) : this(text, ButtonShape.ROUNDED)
        {
        }

        public MentzButton(string text, ButtonShape shape) : this(text, shape, FontAttributes.None, Color.Default)
        {
        }

        public MentzButton(string text, ButtonShape shape, FontAttributes fontAttributes, Color color, double textSize = 14)
        {
            _button = new Button
            {
                FontAttributes = fontAttributes,
                TextColor = color,
                FontSize = textSize,
                CornerRadius = shape == ButtonShape.SQUARE ? 0 : 8
            };
            _button.Clicked += (sender, e) => SendClicked();
            Content = _button;
            Text = text;
        }

        public string Text
        {
            get => _text;
            set { _text = value; _button.Text = IsTextToUpper ? value?.ToUpper() : value; }
        }

        public bool IsTextToUpper
        {
            get => _isTextToUpper;
            set { _isTextToUpper = value; Text = _text; }
        }

        public Color FillColor { get => _button.BackgroundColor; set => _button.BackgroundColor = value; }

        public Color TextColor { get => _button.TextColor; set => _button.TextColor = value; }

        public Thickness MentzButtonMargin { get => _button.Margin; set => _button.Margin = value; }

        public void SendClicked()
        {
            if (IsEnabled)
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MentzSnackbar : Label
    {
        public enum SnackbarDuration { Short, Long }
    }

    public static class SnackbarExtension
    {
        /// <summary>Shows the message in a snackbar at the foot of a content page.</summary>
        public static void SetSnackbar(this Xamarin.Forms.Page page, string message, MentzSnackbar.SnackbarDuration duration = MentzSnackbar.SnackbarDuration.Short)
        {
            if (!(page is ContentPage contentPage))
                return;
            var snackbar = new MentzSnackbar { Text = message, AutomationId = "Snackbar" };
            if (contentPage.Content is StackLayout holder && holder.Children.LastOrDefault() is MentzSnackbar old)
            {
                holder.Children.Remove(old);
                holder.Children.Add(snackbar);
                return;
            }
            contentPage.Content = new StackLayout { Children = { contentPage.Content, snackbar } };
        }
    }

    /// <summary>An image with two sides (e.g. a ticket's QR code and the holder's barcode); Flip shows the other side.</summary>
    public class ScaledImage : Image
    {
        public ImageSource BackSource { get; set; }

        public void Flip()
        {
            ImageSource front = Source;
            Source = BackSource;
            BackSource = front;
        }
    }

    /// <summary>Lays its children out in rows and wraps to the next row when the space runs out.</summary>
    public class WrapLayout : Layout<View>
    {
        /// <summary>The app lays out rows only (Horizontal).</summary>
        public StackOrientation Orientation { get; set; }
        public bool StretchChildren { get; set; }
        public double VerticalSpacing { get; set; }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            double height = Arrange(double.IsInfinity(widthConstraint) ? 10000 : widthConstraint, false);
            return new SizeRequest(new Size(widthConstraint, Math.Max(height, MinimumHeightRequest)));
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(width, true, x, y);
        }

        private double Arrange(double width, bool place, double x0 = 0, double y0 = 0)
        {
            double x = 0, y = 0, rowHeight = 0;
            foreach (View child in Children.Where(c => c.IsVisible))
            {
                Size size = child.Measure(width, double.PositiveInfinity).Request;
                if (x > 0 && x + size.Width > width)
                {
                    x = 0;
                    y += rowHeight + VerticalSpacing;
                    rowHeight = 0;
                }
                if (place)
                    LayoutChildIntoBoundingRegion(child, new Rectangle(x0 + x, y0 + y, StretchChildren ? width : size.Width, size.Height));
                x += size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            return y + rowHeight;
        }
    }
}
