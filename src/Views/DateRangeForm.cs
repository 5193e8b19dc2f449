using System;
using System.Drawing;
using System.Windows.Forms;

namespace wellaRia.Views
{
    /// <summary>
    /// A window whose rows are searched by a date range, the last seven days to begin with.
    /// </summary>
    public class DateRangeForm : Form
    {
        protected readonly DateTimePicker dtpStart = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(12, 14), Width = 110 };
        protected readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(130, 14), Width = 110 };

        public DateRangeForm()
        {
            StartDate = DateTime.Today.AddDays(-7);
            EndDate = DateTime.Today;
        }

        public DateTime StartDate
        {
            get => dtpStart.Value.Date;
            set => dtpStart.Value = value;
        }

        public DateTime EndDate
        {
            get => dtpEnd.Value.Date;
            set => dtpEnd.Value = value;
        }
    }
}
