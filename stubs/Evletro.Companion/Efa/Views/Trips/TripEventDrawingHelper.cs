// Stands in for the vendor framework library: the sizes and the drawing of a timeline row.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>
    /// Sizes of the timeline drawing (from the app's resources of the same names where it has
    /// them) and the drawing itself: a vertical line with a stop marker.
    /// </summary>
    public class TripEventDrawingHelper
    {
        public enum TripEventDrawingType
        {
            Inclusive,
            StartPoint,
            EndPoint,
            Inbetween
        }

        public double DrawingWidth { get; set; } = 10;
        public double VehicleLineWidth { get; set; } = 1;
        public double CircleRadiusVehicleOutside { get; set; } = 5;
        public double EnterVehicleCircleCenterY { get; set; } = 5;
        public double PassThroughStopVehicleCircleRadius { get; set; } = 3;
        public double PassThroughStopVehicleCircleCenterY { get; set; } = 3;
        public Color LineColor { get; set; } = Color.Gray;

        public TripEventDrawingHelper()
        {
            DrawingWidth = Read("DrawingWidth", DrawingWidth);
            VehicleLineWidth = Read("VehicleLineWidth", VehicleLineWidth);
            CircleRadiusVehicleOutside = Read("EnterAndExitVehcileCircleRadius", CircleRadiusVehicleOutside);
            EnterVehicleCircleCenterY = Read("EnterVehicleCircleCenterY", EnterVehicleCircleCenterY);
            PassThroughStopVehicleCircleRadius = Read("PassThroughStopVehicleCircleRadius", PassThroughStopVehicleCircleRadius);
            PassThroughStopVehicleCircleCenterY = Read("PassThroughStopVehicleCircleCenterY", PassThroughStopVehicleCircleCenterY);
            if (Application.Current != null && Application.Current.Resources.TryGetValue("DrawingMOTDefaultPrimaryColor", out object color) && color is Color c)
                LineColor = c;
        }

        /// <summary>
        /// The drawing column of one row: the line runs down from the marker (StartPoint), up to
        /// it (EndPoint), through it (Inbetween) or not at all (Inclusive). Inbetween stops get the
        /// small pass-through marker.
        /// </summary>
        public View GetDrawingView(TripEventDrawingType type)
        {
            bool passThrough = type == TripEventDrawingType.Inbetween;
            double radius = passThrough ? PassThroughStopVehicleCircleRadius : CircleRadiusVehicleOutside;
            double centerY = passThrough ? PassThroughStopVehicleCircleCenterY : EnterVehicleCircleCenterY;
            double width = System.Math.Max(DrawingWidth, 2 * CircleRadiusVehicleOutside);
            var drawing = new Grid { WidthRequest = width, RowSpacing = 0, ColumnSpacing = 0 };
            if (type != TripEventDrawingType.Inclusive)
            {
                var line = new BoxView { Color = LineColor, WidthRequest = VehicleLineWidth, HorizontalOptions = LayoutOptions.Center };
                if (type == TripEventDrawingType.StartPoint)
                    line.Margin = new Thickness(0, centerY, 0, 0);
                if (type == TripEventDrawingType.EndPoint)
                {
                    line.VerticalOptions = LayoutOptions.Start;
                    line.HeightRequest = centerY;
                }
                drawing.Children.Add(line);
            }
            drawing.Children.Add(new BoxView
            {
                Color = LineColor,
                WidthRequest = 2 * radius,
                HeightRequest = 2 * radius,
                CornerRadius = radius,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, System.Math.Max(0, centerY - radius), 0, 0)
            });
            return drawing;
        }

        private static double Read(string key, double fallback)
        {
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value) && value is double d)
                return d;
            return fallback;
        }
    }
}
