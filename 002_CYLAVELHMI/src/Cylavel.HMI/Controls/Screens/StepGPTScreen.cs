/*
 * Shows and edits six tag values for one step: an NO concentration and unit, an O3 concentration
 * and unit, a total flow and a duration. Initialize chooses which tags to bind from the control
 * type given to the constructor, so it must run before OpenScreen. Until then the tag fields are
 * null, and the exception that follows is caught and logged. OpenScreen fills the buttons and
 * subscribes to tag changes, and CloseScreen unsubscribes. Button clicks open the shell editor and
 * write the result back to the tag, which then refreshes the button text through the change
 * handlers.
 */
using System;
using Cylavel.Tags;
using Cylavel.Common;
using Cylavel.Library;

namespace Cylavel.HMI.Controls.Screens
{
	public partial class StepGPTScreen : HmiSubScreen
	{
		/// <summary>
		/// Only changes the step title and the O3 label text; the bound tags stay the same.
		/// </summary>
		public enum GptType { GPT, GPTZ, GPTPS };
		/// <summary>
		/// Fixed at construction and read only in Initialize, where it selects the tag name set.
		/// </summary>
		private Cylavel.Library.Generation.Type ctlType;
		private GptType m_type;

		/// <summary>
		/// Null until Initialize binds them.
		/// </summary>
		TagDouble stepNOConc;
		TagEnum stepNOUnits;
		TagDouble stepO3Conc;
		TagEnum stepO3Units;
		TagDouble stepTotalFlow;
		TagDouble stepDuration;

		/// <summary>
		/// Defaults to StoMo, which binds the STEP_ tags and keeps the duration row visible.
		/// </summary>
		public StepGPTScreen(HmiScreen screen) :
			this(screen, Cylavel.Library.Generation.Type.StoMo)
		{
		}


		/// <summary>
		/// Skinning runs after InitializeComponent because it styles the designer-created controls.
		/// m_type is assigned directly, so the labels are not updated until Initialize runs or Type
		/// is set.
		/// </summary>
		public StepGPTScreen(HmiScreen screen, Cylavel.Library.Generation.Type type) : base(screen)
		{
			InitializeComponent();
			ctlType = type;
			m_type = GptType.GPT;
			applySkin();
		}

		public GptType Type
		{
			get { return m_type; }
			// Setting the type relabels the screen at once, and UpdateStepType moves the work onto
			// the UI thread.
			set 
			{
				m_type = value;
				UpdateStepType();
			}
		}

		public override void OpenScreen()
		{
			// Values are read before subscribing. If a tag is null, the first failing line skips
			// the remaining subscriptions, but base.OpenScreen still runs.
			try
			{
				UpdateStepInfo();
				this.stepNOConc.OnTagValueChange += new EventHandler<TagEventArgs>(StepNOConc_OnTagValueChange);
				this.stepNOUnits.OnTagValueChange += new EventHandler<TagEventArgs>(StepNOUnits_OnTagValueChange);
				this.stepO3Conc.OnTagValueChange += new EventHandler<TagEventArgs>(StepO3Conc_OnTagValueChange);
				this.stepO3Units.OnTagValueChange += new EventHandler<TagEventArgs>(StepO3Units_OnTagValueChange);
				this.stepTotalFlow.OnTagValueChange += new EventHandler<TagEventArgs>(StepTotalFlow_OnTagValueChange);
				this.stepDuration.OnTagValueChange += new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
			}
			catch (Exception ex)
			{
				HmiSubScreen.Shell.Log.Info(string.Format("StepGPTScreen.OpenScreen exception: {0}", ex.Message));
			}
			finally
			{
				base.OpenScreen();
			}
		}

		public override void CloseScreen()
		{
			// Re-invokes itself on the UI thread and returns, so the body runs only once, on that
			// thread.
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(CloseScreen));
				return;
			}

			try
			{
				// A new delegate instance still removes the earlier handler because delegates
				// compare by target and method. Removing one that is not subscribed does nothing.
				this.stepNOConc.OnTagValueChange -= new EventHandler<TagEventArgs>(StepNOConc_OnTagValueChange);
				this.stepNOUnits.OnTagValueChange -= new EventHandler<TagEventArgs>(StepNOUnits_OnTagValueChange);
				this.stepO3Conc.OnTagValueChange -= new EventHandler<TagEventArgs>(StepO3Conc_OnTagValueChange);
				this.stepO3Units.OnTagValueChange -= new EventHandler<TagEventArgs>(StepO3Units_OnTagValueChange);
				this.stepTotalFlow.OnTagValueChange -= new EventHandler<TagEventArgs>(StepTotalFlow_OnTagValueChange);
				this.stepDuration.OnTagValueChange -= new EventHandler<TagEventArgs>(StepDuration_OnTagValueChange);
			}
			catch (Exception ex)
			{
				HmiSubScreen.Shell.Log.Info(string.Format("StepGPTScreen.CloseScreen already called: {0}", ex.Message));
			}
			finally
			{
				base.CloseScreen();
			}
		}


		public override void Initialize()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(Initialize));
				return;
			}

			try
			{
				this.lbTotalFlow.Text = Localizer.GetRequiredString("TotalFlow");
				this.lbTotalFlowUnits.Text = Localizer.GetRequiredString("SLPM");
				this.lbDuration.Text = Localizer.GetRequiredString("Duration");
				this.lbDurationUnits.Text = Localizer.GetRequiredString("Minutes");

				// Label text does not depend on the tags, so it is set before the lookup.
				UpdateStepType();

				#region Initialize Control type dependent tags.
				{
					// StoMo binds the STEP_ tags and leaves the panel at full height.
					if (ctlType == Cylavel.Library.Generation.Type.StoMo)
					{
						stepNOConc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("STEP_GAS_CONC");
						stepNOUnits = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("STEP_GAS_UNITS");
						stepO3Conc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("STEP_GPT_O3_CONC");
						stepO3Units = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("STEP_GPT_O3_UNITS");
						stepTotalFlow = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("STEP_TOTAL_FLOW");
					}
					else
					{
						// Hide the duration row.
						this.pnlStep.Height = (this.lbDuration.Location.Y - 1);

						// The panel height above becomes lbDuration's top minus one (187 - 1 = 186
						// of 245), which clips the duration row inside pnlStep. The screen itself
						// keeps its designer size.
						if (ctlType == Cylavel.Library.Generation.Type.LevelStudy)
						{
							stepNOConc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("LEVEL_GAS_CONC");
							stepNOUnits = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("LEVEL_GAS_UNITS");
							stepO3Conc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("LEVEL_GPT_O3_CONC");
							stepO3Units = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("LEVEL_GPT_O3_UNITS");
							stepTotalFlow = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("LEVEL_TOTAL_FLOW");
						}
						else
						{
							// Any control type other than StoMo or LevelStudy binds the GPT_
							// target tags.
							stepNOConc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("GPT_NO_TARG_CONC");
							stepNOUnits = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("GPT_NO_TARG_UNITS");
							stepO3Conc = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("GPT_O3_TARG_CONC");
							stepO3Units = HmiSubScreen.Shell.TagsManager.FindByName<TagEnum>("GPT_O3_TARG_UNITS");
							stepTotalFlow = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("GPT_TARG_TOTAL_FLOW");
						}
					}
					// Bound for every control type, even when its row is hidden, so the Open and
					// Close code can treat all six tags alike.
					stepDuration = HmiSubScreen.Shell.TagsManager.FindByName<TagDouble>("STEP_DURATION");
				}
				#endregion
			}
			catch (Exception ex)
			{
				// Logged as an error, and base.Initialize still runs in finally.
				HmiSubScreen.Shell.Log.Error(string.Format("StepGPTScreen.Initialize exception: {0}", ex.Message));
			}
			finally
			{
				base.Initialize();
			}
		}

		private void applySkin()
		{
			// With no shell, skinning is skipped entirely.
			if (HmiSubScreen.Shell == null) { return; }
			// The whole subscreen is skinned first, so the per-control Light and Editable styles
			// below override it.
			HmiSkinner.Apply((HmiSubScreen)this);

			HmiSkinner.Apply(this.pnlStep, SkinType.Light);
			HmiSkinner.Apply(this.lbStepName, SkinType.Light);

			HmiSkinner.Apply(this.lbNO, SkinType.Light);
			HmiSkinner.Apply(this.lbO3, SkinType.Light);
			HmiSkinner.Apply(this.lbTotalFlow, SkinType.Light);
			HmiSkinner.Apply(this.lbTotalFlowUnits, SkinType.Light);

			HmiSkinner.Apply(this.btNOConc, SkinType.Editable);
			HmiSkinner.Apply(this.btNOUnits, SkinType.Editable);
			HmiSkinner.Apply(this.btO3Conc, SkinType.Editable);
			HmiSkinner.Apply(this.btO3Units, SkinType.Editable);
			HmiSkinner.Apply(this.btTotalFlow, SkinType.Editable);

			HmiSkinner.Apply(this.lbDuration, SkinType.Light);
			HmiSkinner.Apply(this.lbDurationUnits, SkinType.Light);
			HmiSkinner.Apply(this.btDuration, SkinType.Editable);
		}

		/// <summary>
		/// Each update marshals to the UI thread on its own, so this can be called from any thread.
		/// </summary>
		private void UpdateStepInfo()
		{
			UpdateNOConc();
			UpdateNOUnits();
			UpdateO3Conc();
			UpdateO3Units();
			UpdateTotalFlow();
			UpdateDuration();
		}

		/// <summary>
		/// Like the value updaters, this marshals to the UI thread before touching labels.
		/// </summary>
		private void UpdateStepType()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateStepType));
				return;
			}


			switch (m_type)
			{
				case GptType.GPT:
					this.lbO3.Text = "O3";

					this.lbStepName.Text = Localizer.GetRequiredString("GPT").ToUpper();
					break;
				case GptType.GPTZ:
					// Only GPTZ replaces the O3 label with a localized string; GPT and GPTPS keep
					// the literal "O3".
					this.lbO3.Text = Localizer.GetRequiredString("O3DuringGPT");

					this.lbStepName.Text = Localizer.GetRequiredString("GPTZ").ToUpper();
					break;
				case GptType.GPTPS:
					this.lbO3.Text = "O3";

					this.lbStepName.Text = Localizer.GetRequiredString("GPTPS").ToUpper();
					break;
				// An undefined enum value leaves both labels as they were.
				default:
                	break;
			}
		}

		private void UpdateNOConc()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateNOConc));
				return;
			}

			// Shows the tag's display string, not its raw value.
			this.btNOConc.Text = this.stepNOConc.HmiValueStr;
         }

		private void UpdateNOUnits()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateNOUnits));
				return;
			}

			this.btNOUnits.Text = this.stepNOUnits.HmiValueStr;
		}

		private void UpdateO3Conc()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateO3Conc));
				return;
			}

			this.btO3Conc.Text = this.stepO3Conc.HmiValueStr;
		}

		private void UpdateO3Units()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateO3Units));
				return;
			}

			this.btO3Units.Text = this.stepO3Units.HmiValueStr;
		}

		private void UpdateTotalFlow()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateTotalFlow));
				return;
			}

			this.btTotalFlow.Text = this.stepTotalFlow.HmiValueStr;
		}

		private void UpdateDuration()
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateDuration));
				return;
			}

			this.btDuration.Text = this.stepDuration.HmiValueStr;
		}

		/// <summary>
		/// Tag events may arrive off the UI thread; the Update methods handle the marshalling.
		/// </summary>
		private void StepNOConc_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateNOConc();
		}

		private void StepNOUnits_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateNOUnits();
		}

		private void StepO3Conc_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateO3Conc();
		}

		private void StepO3Units_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateO3Units();
		}

		private void StepTotalFlow_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateTotalFlow();
		}

		private void StepDuration_OnTagValueChange(object sender, TagEventArgs e)
		{
			UpdateDuration();
		}


		#region Events
		/// <summary>
		/// Re-invokes itself with the same arguments on the UI thread before opening the editor.
		/// </summary>
		private void btStepNOConc_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepNOConc_Click), sender, e);
				return;
			}

			try
			{
				// The editor's result is written through ValueStr. If the value changes, the tag
				// change event refreshes the button while the screen is open. Any exception ends
				// the click silently.
				this.stepNOConc.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepNOConc);
			}
			catch
			{
			}
		}

		private void btStepNOUnits_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepNOUnits_Click), sender, e);
				return;
			}

			try
			{
				// Same edit-and-write-back flow as the NO concentration, for the NO unit enum.
				this.stepNOUnits.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepNOUnits);
			}
			catch
			{
			}
		}

		private void btStepO3Conc_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepO3Conc_Click), sender, e);
				return;
			}

			try
			{
				// Same edit flow, for the O3 concentration tag.
				this.stepO3Conc.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepO3Conc);
			}
			catch
			{
			}
		}

		private void btStepO3Units_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepO3Units_Click), sender, e);
				return;
			}

			try
			{
				// Same edit flow, for the O3 unit enum.
				this.stepO3Units.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepO3Units);
			}
			catch
			{
			}
		}

		private void btStepTotalFlow_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepTotalFlow_Click), sender, e);
				return;
			}

			try
			{
				// Same edit flow, for the total flow tag bound by control type.
				this.stepTotalFlow.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepTotalFlow);
			}
			catch
			{
			}
		}

		private void btStepDuration_Click(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				Invoke(new MethodInvoker<object, EventArgs>(btStepDuration_Click), sender, e);
				return;
			}

			try
			{
				// Same edit flow for the shared STEP_DURATION tag. It still works when the row is
				// clipped, but the button is then out of view.
				this.stepDuration.ValueStr = HmiSubScreen.Shell.ShowEditor(this.stepDuration);
			}
			catch
			{
			}
		}
		#endregion
	}
}
