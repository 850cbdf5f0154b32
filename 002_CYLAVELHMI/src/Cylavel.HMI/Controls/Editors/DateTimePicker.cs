/*
 * Lets a user pick a time, or a date and time, on a touch screen using three scrolling lists.
 * ShowInputPad stores the starting value and fills the lists with hours and minutes. The Date/Time
 * button switches the same lists between hours/minutes and year/month/day; buttonDate.Tag names
 * the mode currently shown. Each list's selection handler reads the numeric Tag of the chosen item
 * and rebuilds SelectedDateTime, which also refreshes the header label. Done and Cancel only raise
 * OnClose and OnCancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Cylavel.Common;
using mirabyte.Mobile.TouchControls2;

namespace Cylavel.HMI.Controls.Editors {
    public partial class DateTimePicker : BaseBox, IInputPad<DateTime>, IInputControl {
        
        public DateTimePicker() {
            InitializeComponent();
        }

		/// <summary>
		/// The setter converts to local time and redraws the header: "date - time" when date
		/// editing is on, otherwise the time alone. A Local-kind value is kept as is, while Utc or
		/// Unspecified values are shifted by the local offset.
		/// </summary>
		public DateTime SelectedDateTime {
			get { return time; }
			private set {
				time = value.ToLocalTime();
				
				string short_time;
				if (isDate) {
					// "HH:mm" gives 24-hour text such as 14:05; otherwise the culture's short time
					// format is used.
					short_time = is24Hr ? time.ToString("HH:mm") : time.ToShortTimeString();
					lbDateTime.Text = String.Format("{0} - {1}", time.ToShortDateString(), short_time);
				}
				else {
					short_time = is24Hr ? time.ToString("HH:mm") : time.ToShortTimeString();
					lbDateTime.Text = String.Format("{0}", short_time);
				}
			}
		}

        private const int MinYearOffset = 0;
        /// <summary>
        /// The year list runs from the current year up to, but not including, the current year plus
        /// this offset, so it holds 50 entries.
        /// </summary>
        private const int MaxYearOffset = 50;

		/// <summary>
		/// Last index chosen in each list, -1 until a selection is made. The MouseUp and
		/// ScrollDecelEnd handlers use it to re-select the item after the user scrolls.
		/// </summary>
		private int listLeftIndex = -1;
		private int listCenterIndex = -1;
		private int listRightIndex = -1;

        private DateTime time = new DateTime();
        /// <summary>
        /// True when the date may be edited; it also selects the header format in the
        /// SelectedDateTime setter.
        /// </summary>
        private bool isDate;
        private bool is24Hr;
        private EventHandler _onClose;
        private EventHandler _onCancel;

        public void ShowInputPad(DateTime time) {
            ShowInputPad(time, true, false);
        }
		
		/// <summary>
		/// isDate and is24Hr must be set before SelectedDateTime and loadTimeLists, because the
		/// setter formats the label with them and the hour list builds its text from is24Hr.
		/// Setting Tag to "Time" puts the handlers in time mode.
		/// </summary>
		public void ShowInputPad(DateTime value, bool editDate, bool use24Hr) {
			// When editDate is false, the toggle button is hidden and disabled, so the date lists
			// can never be reached.
			isDate = buttonDate.Enabled = buttonDate.Visible = editDate;
            is24Hr = use24Hr;
            SelectedDateTime = value;
			buttonDate.Text = Localizer.GetRequiredString("Date");
			buttonDate.Tag = "Time";
            loadTimeLists();
			Show();
		}

        public event EventHandler OnClose {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public event EventHandler OnCancel {
            add { _onCancel += value; }
            remove { _onCancel -= value; }
        }

		/// <summary>
		/// Only hides and disables the pad; no event is raised.
		/// </summary>
		public void HideInputPad() {
			Enabled = false;
			Visible = false;
		}

		#region List Control Helpers
		private void applyItemSkin(TouchListSimpleItem item) {
			item.TextFont = item.TextFontSelected = new Font(ListFontFamily, ListFontSize, FontStyle.Bold);
			item.TextFontColor = HmiSkinner.Shell.Skin.ListText;
			item.TextFontColorSelected = HmiSkinner.Shell.Skin.ListSelectedText;
			item.BackgroundColorSelected = HmiSkinner.Shell.Skin.ListBackSelected;
			// Even and odd rows alternate background colours, based on the item's Index.
			if (item.Index % 2 == 0) {
				item.BackgroundColor = HmiSkinner.Shell.Skin.ListBackEven;
			}
			else {
				item.BackgroundColor = HmiSkinner.Shell.Skin.ListBackOdd;
			}
		}

        /// <summary>
        /// Fills the left list with 24 hours and the center list with 60 minutes, and hides the
        /// right list. Each item's Tag holds the numeric value that the selection handlers read
        /// back.
        /// </summary>
        private void loadTimeLists() {
            int selectedIndex = -1;
            listLeft.SuspendLayout();
            lbLeft.Text = Localizer.GetRequiredString("Hours");
            listLeft.Items.Clear();
            listLeft.SelectedIndex = -1;

            // Starts at midnight and advances one hour per item, so "h tt" gives 12-hour labels:
            // i=0 gives "12 AM" and i=13 gives "1 PM". The Tag (_time.Hour) always equals i.
            DateTime _time = new DateTime(1, 1, 1, 0, 0, 0);

            for (int i = 0; i < 24; i++) {
                TouchListSimpleItem li = new TouchListSimpleItem(listLeft);

                li.Text = is24Hr ? i.ToString() : _time.ToString("h tt");
                li.Tag = _time.Hour;

                if (i == SelectedDateTime.Hour) {
                    selectedIndex = i;
                }

                listLeft.Items.Add(li);
                _time = _time.AddHours(1);

				applyItemSkin(li);
            } // End Hours loop

			int centerListSelectedIndex = -1;

            // Center List
            listCenter.SuspendLayout();
            lbCenter.Text = Localizer.GetRequiredString("Minutes");
            listCenter.Items.Clear();

            for (int i = 0; i < 60; i++) {
                TouchListSimpleItem li = new TouchListSimpleItem(listCenter);
                li.Text = i.ToString();
                li.Tag = i;
				if (i == SelectedDateTime.Minute)
				{
					centerListSelectedIndex = i;
				}
				listCenter.Items.Add(li);
				applyItemSkin(li);
			}

			// Right List
			lbRight.Visible = false;
			// Time mode uses only two lists, so the right list is emptied and hidden.
			listRight.Items.Clear();
            listRight.Enabled = listRight.Visible = false;

			// Each list is rebuilt first, then the remembered selection is applied, then layout
			// resumes and the list is redrawn.
			listLeft.UpdateList();
			
			listLeft.setIndexInRange(selectedIndex);
            listLeft.ResumeLayout();
            listLeft.Refresh();

            listCenter.UpdateList();
			listCenter.setIndexInRange(centerListSelectedIndex);
            listCenter.ResumeLayout();
            listCenter.Refresh();
        }

        private void loadDateList() {
	    	int selectedIndex = -1;
            listLeft.SuspendLayout();
            lbLeft.Text = Localizer.GetRequiredString("Year");
            listLeft.Items.Clear();
            listLeft.Enabled = listLeft.Visible = true;

			// Populate the dates
			int startYear = DateTime.Now.Year;
			// If the selected year is before the current year or 50 or more years after it,
			// selectedIndex stays -1 and no year is selected.
			for (int i = startYear; i < DateTime.Now.Year + MaxYearOffset; ++i)
			{
				TouchListSimpleItem li = new TouchListSimpleItem(listLeft);
				li.Text = i.ToString();
				li.Tag = i;
				if (i == SelectedDateTime.Year)
				{
					// The index is the distance from the first year. For example, a selected year
					// three after startYear gives index 3.
					selectedIndex = (i - startYear);
				}
				listLeft.Items.Add(li);
				applyItemSkin(li);
			}

			// Center List
			int centerListSelectedIndex = -1;
            listCenter.SuspendLayout();
            lbCenter.Text = Localizer.GetRequiredString("Month");
            listCenter.Items.Clear();

			// Starting from January of year 1, the loop adds one month per item. "MMMM" gives the
			// culture's month name, and the Tag holds the month number 1–12.
			DateTime receivedDateMonth = new DateTime(1, 1, 1);
			// Populate the dates
			for (int i = 1; i <= 12; i++)
			{
				TouchListSimpleItem li = new TouchListSimpleItem(listCenter);
				li.Text = receivedDateMonth.ToString("MMMM");
				li.Tag = receivedDateMonth.Month;
				if (i == SelectedDateTime.Month)
				{
					// Months are 1-based, but list indexes are 0-based.
					centerListSelectedIndex = (i-1);
				}
				listCenter.Items.Add(li);
				receivedDateMonth = receivedDateMonth.AddMonths(1);
				applyItemSkin(li);
			}

			// Right List
			int rightListSelectedIndex = -1;
			listRight.SuspendLayout();
			lbRight.Visible = true;
			lbRight.Text = Localizer.GetRequiredString("Day");
			listRight.Enabled = listRight.Visible = true;
			listRight.Items.Clear();

			// Populate the dates
			for (int i = 1; i <= 31; i++)
			{
				TouchListSimpleItem li = new TouchListSimpleItem(listRight);
				li.Text = i.ToString();
				li.Tag = i;
				if (i == SelectedDateTime.Day)
				{
					rightListSelectedIndex = (i-1);
				}
				listRight.Items.Add(li);
				applyItemSkin(li);
			}

			listLeft.UpdateList();
			// Select the item if index is valid
			listLeft.setIndexInRange(selectedIndex);
			listLeft.ResumeLayout();
			listLeft.Refresh();

			listCenter.UpdateList();
			listCenter.setIndexInRange(centerListSelectedIndex);
			listCenter.ResumeLayout();
			listCenter.Refresh();

			listRight.UpdateList();
			listRight.setIndexInRange(rightListSelectedIndex);
			listRight.ResumeLayout();
			listRight.Refresh();
		}
		#endregion

		/// <summary>
		/// Raises OnCancel through FireEvent; the pad does not hide itself here.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e) {
            _onCancel.FireEvent(this, EventArgs.Empty);
        }

		private void buttonDone_Click(object sender, EventArgs e)
		{
		    _onClose.FireEvent(this, EventArgs.Empty);
		}

		#region List Control Events

        /// <summary>
        /// A negative index (cleared selection) is ignored. The left list holds hours in time mode
        /// and years in date mode, chosen by buttonDate.Tag. If the item's Tag cannot be read, the
        /// current value is kept, and any other failure is swallowed by the outer catch.
        /// </summary>
        void listLeft_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            if (newIndex < 0) return;

			listLeftIndex = newIndex;
            try {
                string buttonTag = (string)buttonDate.Tag;

                if (buttonTag == "Time") {
                    int selectedHour;
					try {
						selectedHour = (int)(listLeft.Items[newIndex] as TouchListSimpleItem).Tag;
					}
					catch {
						selectedHour = SelectedDateTime.Hour;
					}

                    // The value is rebuilt with Local kind, so the setter's ToLocalTime call does
                    // not shift it. Seconds are reset to 0.
                    SelectedDateTime = new DateTime(SelectedDateTime.ToLocalTime().Year, SelectedDateTime.ToLocalTime().Month, SelectedDateTime.ToLocalTime().Day, selectedHour, SelectedDateTime.ToLocalTime().Minute, 0, DateTimeKind.Local);
                } else {
                    int selectedYear;
					try {
						selectedYear = (int)(listLeft.Items[newIndex] as TouchListSimpleItem).Tag;
					}
					catch {
						selectedYear = SelectedDateTime.Year;
					}

                    // The day is clamped to the new year's month length. For example, 29 February
                    // changed to a non-leap year gives DaysInMonth 28, so the day becomes 28.
                    SelectedDateTime = new DateTime(selectedYear, SelectedDateTime.ToLocalTime().Month, Math.Min(SelectedDateTime.ToLocalTime().Day, DateTime.DaysInMonth(selectedYear, SelectedDateTime.ToLocalTime().Month)), SelectedDateTime.ToLocalTime().Hour, SelectedDateTime.ToLocalTime().Minute, 0, DateTimeKind.Local);
                }
            }
            catch { }
        }

        void listCenter_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            if (newIndex < 0) return;

			listCenterIndex = newIndex;
			try {
                string buttonTag = (string)buttonDate.Tag;

                if (buttonTag == "Time") {
                    int selectedMinute;
					try {
						selectedMinute = (int)(listCenter.Items[newIndex] as TouchListSimpleItem).Tag;
					}
					catch {
						selectedMinute = SelectedDateTime.Minute;
					}

                    SelectedDateTime = new DateTime(SelectedDateTime.ToLocalTime().Year, SelectedDateTime.ToLocalTime().Month, SelectedDateTime.ToLocalTime().Day, SelectedDateTime.ToLocalTime().Hour, selectedMinute, 0, DateTimeKind.Local);
                } else {
                    int selectedMonth;
					try {
						selectedMonth = (int)(listCenter.Items[newIndex] as TouchListSimpleItem).Tag;
					}
					catch {
						selectedMonth = SelectedDateTime.Month;
					}

                    // Changing the month clamps the day too. For example, 31 January changed to
                    // April becomes 30 April.
                    SelectedDateTime = new DateTime(SelectedDateTime.ToLocalTime().Year, selectedMonth, Math.Min(SelectedDateTime.ToLocalTime().Day, DateTime.DaysInMonth(SelectedDateTime.ToLocalTime().Year, selectedMonth)), SelectedDateTime.ToLocalTime().Hour, SelectedDateTime.ToLocalTime().Minute, 0, DateTimeKind.Local);
                }
            }
            catch { }
        }

        void listRight_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex) {
            if (newIndex < 0) return;

			listRightIndex = newIndex;
            try {
				string buttonTag = (string) buttonDate.Tag;

                // The right list is only shown in date mode, so it changes the value only when Tag
                // is "Date".
                if (buttonTag == "Date") {
                    int selectedDay;
					try {
						selectedDay = (int)(listRight.Items[newIndex] as TouchListSimpleItem).Tag;
					}
					catch {
						selectedDay = SelectedDateTime.Day;
					}
                    // Picking a day past the month's end is clamped. For example, 31 in a 30-day
                    // month becomes 30, and in February of a leap year it becomes 29.
                    SelectedDateTime = new DateTime(SelectedDateTime.ToLocalTime().Year, SelectedDateTime.ToLocalTime().Month, Math.Min(selectedDay, DateTime.DaysInMonth(SelectedDateTime.ToLocalTime().Year, SelectedDateTime.ToLocalTime().Month)), SelectedDateTime.ToLocalTime().Hour, SelectedDateTime.ToLocalTime().Minute, 0, DateTimeKind.Local);
                }
            }
            catch { }
        }

		/// <summary>
		/// Each MouseUp and ScrollDecelEnd handler moves the call onto the UI thread with Invoke if
		/// needed. It then asks the list to re-select the remembered index through selectIfInView,
		/// so the choice stays highlighted after a drag or flick.
		/// </summary>
		private void listLeft_MouseUp(object sender, MouseEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, MouseEventArgs>(listLeft_MouseUp), new[] { sender, e });
				return;
			}
			listLeft.selectIfInView(listLeftIndex);
		}
		private void listLeft_ScrollDecelEnd(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(listLeft_ScrollDecelEnd), new[] { sender, e });
				return;
			}
			listLeft.selectIfInView(listLeftIndex);
		}

		private void listCenter_MouseUp(object sender, MouseEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, MouseEventArgs>(listCenter_MouseUp), new[] { sender, e });
				return;
			}
			listCenter.selectIfInView(listCenterIndex);
		}
		private void listCenter_ScrollDecelEnd(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(listCenter_ScrollDecelEnd), new[] { sender, e });
				return;
			}
			listCenter.selectIfInView(listCenterIndex);
		}

		private void listRight_MouseUp(object sender, MouseEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, MouseEventArgs>(listRight_MouseUp), new[] { sender, e });
				return;
			}
			listRight.selectIfInView(listRightIndex);
		}
		private void listRight_ScrollDecelEnd(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(listRight_ScrollDecelEnd), new[] { sender, e });
				return;
			}
			listRight.selectIfInView(listRightIndex);
		}
		#endregion

		/// <summary>
		/// Switches modes. Tag is set to the mode being entered, while the button Text names the
		/// other mode to switch to. Any exception while reloading the lists is swallowed.
		/// </summary>
		private void buttonDate_Click(object sender, EventArgs e)
		{
			string buttonTag = (string) buttonDate.Tag;
			try
			{
				if (buttonTag == "Date")
				{
					buttonDate.Text = Localizer.GetRequiredString("Date");
					buttonDate.Tag = "Time";
                    loadTimeLists();
				}
				else
				{
					buttonDate.Text = Localizer.GetRequiredString("Time");
					buttonDate.Tag = "Date";
					loadDateList();
				}
			}
			catch
			{}
		}
	}

    /// <summary>
    /// Carries a key string, set once in the constructor and then read-only.
    /// </summary>
    public class OnNewKeyEventArgs : EventArgs {
        public readonly string Key;
        public OnNewKeyEventArgs(string key) {
            Key = key;
        }
    }
}
