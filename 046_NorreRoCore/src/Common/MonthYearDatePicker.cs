/*
 * A DatePicker that lets the user pick only a month. Its calendar opens in year view. Clicking a
 * month would normally switch the calendar to month view; here it sets SelectedDate to the first
 * day of that month and closes the popup instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NorreRo.Core.Common
{
    public sealed class MonthYearDatePicker : DatePicker
    {
        protected override void OnCalendarOpened(RoutedEventArgs e)
        {
            Popup popup = Template.FindName("PART_Popup", this) as Popup;
            if (popup != null &&
                popup.Child is Calendar)
            {
                ((Calendar)popup.Child).DisplayMode = CalendarMode.Year;
            }

            ((Calendar)popup.Child).DisplayModeChanged += DatePickerCo_DisplayModeChanged;
        }

        /// <summary>
        /// Runs on every display-mode change, but acts only on a switch into month view, which is
        /// what a click on a month produces.
        /// </summary>
        private void DatePickerCo_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
        {
            Popup popup = Template.FindName("PART_Popup", this) as Popup;
            if (popup != null && popup.Child is Calendar)
            {
                var datePicker = popup.Child as Calendar;
                if (datePicker.DisplayMode == CalendarMode.Month)
                {
                    datePicker.DisplayMode = CalendarMode.Year;
                    if (this.IsDropDownOpen)
                    {
                        // Any day in the displayed month becomes day 1 of that month, so the
                        // stored date does not depend on the day shown.
                        SelectedDate = GetSelectedMonth(datePicker.DisplayDate);
                        IsDropDownOpen = false;
                        // To unsubscribe the event as to ensure avoid other than the intended work.
                        ((Calendar)popup.Child).DisplayModeChanged -= DatePickerCo_DisplayModeChanged;
                    }
                }
            }
        }

        /// <summary>
        /// A missing date falls back to the current month.
        /// </summary>
        private DateTime? GetSelectedMonth(DateTime? selectedDate)
        {
            if (!selectedDate.HasValue)
            {
                selectedDate = DateTime.Now;
            }
            return new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, 1);
        }
    }
}
