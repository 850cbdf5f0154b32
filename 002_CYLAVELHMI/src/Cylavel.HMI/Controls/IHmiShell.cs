/*
 * Services an HMI shell offers its screens: security access, tag and history managers, logging,
 * skins, icons and images, data and real-time plots, typed value editors, message boxes, a
 * progress window and status-bar updates. The editors are overloaded by value type and return a
 * value of that same type, except the tag multi-select overload, which returns void. SelectedTags
 * and DialogResult are properties of the shell itself, separate from any editor return value.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common;
using Cylavel.HMI.Skin;
using Cylavel.Library;
using Cylavel.Tags;
using Cylavel.Tags.Historical;
using mirabyte.Mobile.TouchControls2;
using System.Windows.Forms;
using Tuple = Cylavel.HMI.Controls.Editors.StringPicker.Tuple;


namespace Cylavel.HMI.Controls
{
	public interface IHmiShell
	{
		HmiSecurityAccess Access { get; }
		ICylavelService Service { get; }
		ITagsManager TagsManager { get; }
		TagHistoryManager TagHistoryManager { get; }

		ILogger Log { get; }
		/// <summary>
		/// Four skin members sit side by side: Skinner, the IHmiSkin and IHmiSkinV2 views, and the
		/// concrete HmiSkin, which is also the type ApplySkin takes.
		/// </summary>
		Cylavel.HMI.Skin.HmiSkinner Skinner { get; }
		IHmiSkin Skin { get; }
		IHmiSkinV2 SkinV2 { get; }
		HmiSkin SkinV3 { get; }

		IList<ITag> SelectedTags { get; }
		DialogResult DialogResult { get; }

		void ApplySkin(HmiSkin skin);

		AlphaImage GetAlphaIcon(HmiIcon.Type icon);
		AlphaImage GetAlphaImage(string name);

		bool IsTagPlottable(ITag tag);
		void ShowDataPlot(string title, string details, DateTime[] time,
							TagDataset<double> ds1, TagDataset<double> ds2, TagDataset<double> ds3, TagDataset<double> ds4);
		void ShowRealTimePlot(ITag tag);
		void ShowRealTimeConcentration(TagDouble concentration, double range, TagDouble stability);
		void ShowRealTimeConcentration(TagDouble concentration, string concName, double range, TagDouble stability, string stabName);

		bool ShowEditor(bool b);
		int ShowEditor(int i);
		double ShowEditor(double d);
		string ShowEditor(string str);
		DateTime ShowEditor(DateTime time);
		DateTime ShowEditor(DateTime time, bool showDate, bool use24Hr);
		/// <summary>
		/// Tuple here is the StringPicker.Tuple alias from the usings, not System.Tuple.
		/// </summary>
		Tuple ShowEditor(IList<Tuple> list, int selectedIndex);
		string ShowEditor(ITag tag);
		ITag ShowEditor(IList<ITag> tags, ITag selectedTag);
		void ShowEditor(IList<ITag> tags, List<ITag> selected);
		DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons);
		DialogResult ShowMessageBox(string title, string message, MessageBoxButtons buttons, bool showAlert);
		bool CloseMessageBox();
		void ShowProgressWindow(string title);
		void UpdateProgressPercent(int percent);

		void UpdateStatusIcon(HmiIcon.Type icon);
		void UpdateStatusMessage(string status);
		void UpdateStatusMessage(string status, TimeSpan blinkTime);
		void UpdateCylavelMenu();
	}
}
