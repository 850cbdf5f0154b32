/*
 * Lists generated debug tags in a touch list and writes random values into them on a background
 * thread while the screen has focus. On the first focus, ten double tags are cloned from an
 * existing tag and registered with the tags manager. Every focus then rebuilds the list from all
 * double tags whose group contains the debug group name, and starts ChangeTagValues. Each list
 * item subscribes to its tag's value changes, so its subtext follows the writes. OnLostFocus
 * clears the shared runChangeThread flag, then unsubscribes and disposes the items. Event handlers
 * re-invoke themselves on the UI thread before touching controls.
 */
using System;
using System.Linq;
using System.Threading;
using Cylavel.Common;
using Cylavel.Tags;
using System.Drawing;
using System.Windows.Forms;
using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
	public class DebugScreen_1 : HmiScreen
	{
		/// <summary>
		/// Tag groups are matched with Contains, so any group whose text includes this string is
		/// listed.
		/// </summary>
		private const string TagGroup = "DEBUG";

		/// <summary>
		/// Holds the last non-negative list index across list rebuilds, so the selection can be
		/// restored on the next focus; -1 until one is chosen.
		/// </summary>
		private int selectedIndex = -1;
		/// <summary>
		/// Keeps the ten debug tags from being created again on later focus events.
		/// </summary>
		private bool bTagsInitialized = false;

		/// <summary>
		/// Loop condition read by the change thread; clearing it ends the loop after the current
		/// pass.
		/// </summary>
		bool runChangeThread = false;
		/// <summary>
		/// At 10 ms per pass, each tag can change about a hundred times a second.
		/// </summary>
		int changeIntervalMS = 10; 

		public DebugScreen_1() : base("Debug Screen 1")
		{
			InitializeComponent();

			applySkin();
		}

		public override void OnGotFocus()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(OnGotFocus));
				return;
			}

			if (!bTagsInitialized)
			{
				bTagsInitialized = true;

				// The names DEBUG_1 to DEBUG_10 must match the lookups in ChangeTagValues.
				for (int i = 1; i <= 10; i++ )
				{
					// Cloning carries over the source tag's settings; only identity, label, group
					// and write access are overridden below.
					TagDouble newTag = Shell.Service.Tags.FindByName("AI_REF_4096_MV").Clone() as TagDouble;
					newTag.Name = "DEBUG_" + i.ToString();
					newTag.HmiLabel = "DEBUG TAG #" + i.ToString();
					newTag.IsReadOnly = false;
					newTag.Description = newTag.HmiLabel;
					newTag.Group = TagGroup;

					Shell.TagsManager.CreateTag(newTag);
				}
			}

			// The query is deferred, so it runs at the foreach and sees the tags just created.
			var debugTags = from t in Shell.TagsManager
							where (t.Group.Contains(TagGroup)) && t is TagDouble
							select t;

			// create new list entries
			listBoxIO.Items.Clear();

			// create new item
			(listBoxIO as Control).SuspendLayout();
			foreach (ITag it in debugTags)
			{
				TagDouble tag = it as TagDouble;
				if (tag != null)
				{
					// initItem subscribes the item to value changes; OnLostFocus removes that
					// subscription.
					TouchListDefaultItemA item = initItem(tag);
					listBoxIO.Items.Add(item);
				}
			}

			listBoxIO.UpdateList();
			// Restores the selection remembered from the previous visit.
			listBoxIO.setIndexInRange(selectedIndex);
			(listBoxIO as Control).ResumeLayout();
			(listBoxIO as Control).Show();

			// For example, ten items give the title "10 Debug Tags".
			if (listBoxIO.Items.Count == 0)
				lbTitle.Text = "No Debug Tags detected";
			else
				lbTitle.Text = String.Format("{0} Debug Tags", listBoxIO.Items.Count.ToString());

			base.OnGotFocus();

			// The flag is set before the thread starts, so the loop is entered; each focus starts
			// a new thread.
			runChangeThread = true;
			Thread tChanger = new Thread(ChangeTagValues);
			tChanger.Start();
		}

		public override void OnLostFocus()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(OnLostFocus));
				return;
			}

			// Cleared first so the value writes stop while the items are torn down.
			runChangeThread = false;

			try
			{
				(listBoxIO as Control).Hide();
				(listBoxIO as Control).SuspendLayout();
				foreach (TouchListDefaultItemA it in listBoxIO.Items)
				{
					// unassigned the tagValueChange event
					it.OnTagValueChange -= new EventHandler<TagEventArgs>(item_TagValueChange);
					// The handler is removed before Dispose so later tag changes do not reach a
					// disposed item.
					it.Dispose();
				}

				listBoxIO.Items.Clear();
				listBoxIO.UpdateList();
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown; the finally block still runs the base
				// handler.
				Shell.Log.Error(String.Format("{0} OnLostFocus error: {1}", Title, ex.Message));
			}
			finally
			{
				base.OnLostFocus();
			}
		}


		private void applySkin()
		{
			// Without a shell there is no skin to read, so the defaults set in InitializeComponent
			// stay.
			if (Shell == null)
				return;

			HmiSkinner.Apply(this);

			HmiSkinner.Apply(lbTitle, SkinType.Regular);

			HmiSkinner.Apply(panelList, SkinType.Dark);
			(listBoxIO as Control).BackColor = Shell.Skin.ListBackground;
		}

		private void applySkinToListItem(TouchListDefaultItemA item)
		{
			if (InvokeRequired)
			{
				Invoke(new Cylavel.Common.MethodInvoker<TouchListDefaultItemA>(applySkinToListItem), new object[] { item });
				return;
			}

			// parameter
			item.TextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListFontStyle);
			// Selected text gets its own style; the subtext uses the smaller list font size.
			item.TextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSize, Shell.Skin.ListSelectedFontStyle);
			item.TextFontColor = Shell.Skin.ListText;
			item.TextFontColorSelected = Shell.Skin.ListSelectedText;
			item.SubTextFont = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListFontStyle);
			item.SubTextFontSelected = new Font(Shell.Skin.HmiFontFamily, Shell.Skin.ListFontSizeSmall, Shell.Skin.ListSelectedFontStyle);
			item.SubTextFontColor = Shell.Skin.ListText;
			item.SubTextFontColorSelected = Shell.Skin.ListSelectedText;
			// Overrides the LeftSpace of 6 set in initItem, because the skin is applied last.
			item.TextPosition.LeftSpace = 20;
			item.TextPosition.TopSpace = 2;
			item.TextPosition.BottomSpace = 2;
			item.TextPosition.VerticalAlignment = StringAlignment.Near;

			// appearance
			item.BackgroundColor = Shell.Skin.ListBackOdd;
			// Rows alternate between the odd and even colours; both selected colours are the same,
			// so a selected row looks alike on either parity.
			item.BackgroundColor2 = Shell.Skin.ListBackEven;
			item.BackgroundColorSelected = Shell.Skin.ListBackSelected;
			item.BackgroundColorSelected2 = Shell.Skin.ListBackSelected;
		}

		private TouchListDefaultItemA initItem(TagDouble tag)
		{
			TouchListDefaultItemA item = new TouchListDefaultItemA(listBoxIO);
			item.IsSelectable = true;
			item.TextPosition.LeftSpace = 6;
			item.TextPosition.RightSpace = 6;

			item.ShowSubText = true;
			item.TrimText = true;

			// tag merken
			item.Tag = tag;

			// With a null tag, the item gets no text and no value subscription.
			if (tag != null)
			{
				// name im item
				item.Text = tag.HmiLabel;
				item.SubText = FormatTagInfo(tag);
				item.OnTagValueChange += new EventHandler<TagEventArgs>(item_TagValueChange);
			}

			applySkinToListItem(item);

			return item;
		}

		void item_TagValueChange(object sender, TagEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new Cylavel.Common.MethodInvoker<TouchListDefaultItemA, TagEventArgs>(item_TagValueChange), new object[] { sender, e });
				return;
			}

			// update item on new Value
			TouchListDefaultItemA item = sender as TouchListDefaultItemA;

			// Senders that are not list items are ignored; the value is read back through
			// item.Tag.
			if(item != null)
				item.SubText = FormatTagInfo(item.Tag as TagDouble);
		}

		private string FormatTagInfo(TagDouble tag)
		{
			string tagInfo = string.Empty;
			if (tag != null)
			{
				// For example, a value string "12.5" and units "V" give "12.5 V".
				tagInfo = string.Format("{0} {1,-1}", tag.EU.HmiValueStr, tag.EU.HmiUnitsStr);
			}

			return tagInfo;
		}

		private void listBoxIO_OnSelectedIndexChanged(object sender, int oldIndex, int newIndex)
		{
			if (InvokeRequired)
			{
				Invoke(new Cylavel.Common.MethodInvoker<object, int, int>(listBoxIO_OnSelectedIndexChanged), new object[] { sender, oldIndex, newIndex });
				return;
			}

			// A negative index is ignored, so the last real selection is kept.
			if (newIndex < 0)
				return;

			selectedIndex = newIndex;
		}

		private void listBoxIO_MouseUp(object sender, MouseEventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new Cylavel.Common.MethodInvoker<object, MouseEventArgs>(listBoxIO_MouseUp), new object[] { sender, e });
				return;
			}

			// Re-applies the remembered selection after a touch release, when that row is in view.
			listBoxIO.selectIfInView(selectedIndex);
		}

		private void listBoxIO_ScrollDecelEnd(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new Cylavel.Common.MethodInvoker<object, EventArgs>(listBoxIO_ScrollDecelEnd), new object[] { sender, e });
				return;
			}

			listBoxIO.selectIfInView(selectedIndex);
		}

		void ChangeTagValues()
		{
			Random rnd = new Random();

			// Waits 2.5 s before the first write.
			Thread.Sleep(2500);

			while (runChangeThread)
			{
				for (int i = 1; i <= 10; i++)
				{
					int value1 = rnd.Next(0, 1000);
					int value2 = rnd.Next(0, 100);

					// For example, 437 and 25 give 437.25; values range from 0 to 999.99.
					float newValue = value1 + (value2 / 100f);
					// The tag is looked up by name on each pass.
					TagDouble tag = Shell.TagsManager.FindByName("DEBUG_" + i.ToString()) as TagDouble;
					tag.Value = newValue;
					tag.IsValueValid = true;
				}

				Thread.Sleep(changeIntervalMS);
			}
		}

		#region Designer Generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.panelList = new Cylavel.HMI.Controls.HmiPanel();
			this.listBoxIO = new Cylavel.HMI.Controls.TouchListBoxA();
			this.lbTitle = new Cylavel.HMI.Controls.HmiLabel();
			this.panelList.SuspendLayout();
			this.SuspendLayout();
			//
			// panelList
			//
			this.panelList.BorderLineSpace = 0;
			this.panelList.BorderLineWidth = 1;
			this.panelList.Controls.Add(this.listBoxIO);
			this.panelList.Location = new System.Drawing.Point(10, 36);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(577, 345);
			//
			// listBoxIO
			//
			this.listBoxIO.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxIO.Location = new System.Drawing.Point(3, 3);
			this.listBoxIO.Name = "listBoxIO";
			this.listBoxIO.Size = new System.Drawing.Size(571, 339);
			this.listBoxIO.TabIndex = 3;
			this.listBoxIO.Text = "touchListBox1";
			this.listBoxIO.OnSelectedIndexChanged += new mirabyte.Mobile.TouchControls2.TouchListBox.SelectedIndexChanged(this.listBoxIO_OnSelectedIndexChanged);
			this.listBoxIO.ScrollDecelEnd += new System.EventHandler<System.EventArgs>(this.listBoxIO_ScrollDecelEnd);
			this.listBoxIO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listBoxIO_MouseUp);
			//
			// lbTitle
			//
			this.lbTitle.AutoTrim = Cylavel.HMI.Controls.HmiLabel.TrimType.TrimOff;
			this.lbTitle.BackColor = System.Drawing.Color.Transparent;
			this.lbTitle.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.lbTitle.Location = new System.Drawing.Point(10, 5);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(415, 34);
			this.lbTitle.Text = "Debug Screen #1";
			//
			// DebugScreen_1
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.panelList);
			this.Controls.Add(this.lbTitle);
			this.Name = "DebugScreen_1";
			this.Size = new System.Drawing.Size(597, 393);
			this.panelList.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion Designer Generated code

		private System.ComponentModel.IContainer components;
		private HmiLabel lbTitle;
		private HmiPanel panelList;
		private TouchListBoxA listBoxIO;
	}
}
