// Stands in for the vendor framework library: extension helpers for dates and views.
using System;
using Xamarin.Forms;

namespace Com.Evletro.Common.Extensions
{
    public static class DateTimeExtension
    {
        public static bool IsSameDay(this DateTime a, DateTime b)
        {
            return a.Date == b.Date;
        }
    }

    public static class VisualElementExtension
    {
        public static T SetAutomationProperties<T>(this T element, string automationId = null, string description = null) where T : VisualElement
        {
            if (automationId != null)
                element.AutomationId = automationId;
            if (description != null)
                AutomationProperties.SetName(element, description);
            return element;
        }

        public static T SetAccessibilityNameBinding<T>(this T element, string bindingPath) where T : VisualElement
        {
            element.SetBinding(AutomationProperties.NameProperty, bindingPath);
            return element;
        }
    }
}
