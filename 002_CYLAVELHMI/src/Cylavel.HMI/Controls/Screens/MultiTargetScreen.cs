/*
 * Shows and edits up to three concentration setpoints on one sub-screen, either span or zero
 * targets depending on the doSpan flag. The constructor builds the controls, sets the title and
 * hides all three rows. A caller then passes tags to LoadGasTags, which fills the rows in order
 * and keeps the chosen setpoint tags in target1 to target3. OpenScreen copies the tag values into
 * the buttons and subscribes to their changes so the rows redraw; CloseScreen unsubscribes.
 * Targets loaded after OpenScreen get no change subscription until the screen is closed and opened
 * again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Cylavel.Common;
using Cylavel.Tags;
using Cylavel.Tags.Concentration;

using MethodInvoker = Cylavel.Common.MethodInvoker;

namespace Cylavel.HMI.Controls.Screens
{
   public class MultiTargetScreen : HmiSubScreen
   {
      bool doSpan;
      bool useRange2 = false;
      Conc.GasOption gasref;

      /// <summary>
      /// Setpoint tags behind rows 1 to 3. A null entry leaves its row hidden, its button does
      /// nothing, and UpdateTargets skips it.
      /// </summary>
      TagDouble target1;
      TagDouble target2;
      TagDouble target3;

      private System.ComponentModel.IContainer components = null;
      private HmiRoundPanel panelControl;
      private HmiButton btDone;
      private HmiLabel lbTitle;
      private HmiLabel lbGas1;
      private HmiButton btTarget1;
      private HmiLabel lbUnits1;
      private HmiRoundPanel pnl2;
      private HmiLabel lbGas2;
      private HmiButton btTarget2;
      private HmiLabel lbUnits2;
      private HmiRoundPanel pnl1;
      private HmiRoundPanel pnl3;
      private HmiLabel lbGas3;
      private HmiButton btTarget3;
      private HmiLabel lbUnits3;

      #region Constructors
      public MultiTargetScreen(HmiScreen screen, bool doSpan) : this(screen, doSpan, false) { }
      public MultiTargetScreen(HmiScreen screen, bool doSpan, bool range2) : this(screen, doSpan, range2, 0) { }
      public MultiTargetScreen(HmiScreen screen, bool doSpan, bool range2, Conc.GasOption gas)
         : base(screen)
      {
         this.doSpan = doSpan;
         useRange2 = range2;
         gasref = gas;
         InitializeComponent();
         // Hides every row, so only rows that LoadGasTags later fills become visible.
         Initialize(doSpan);

         btDone.Text = Localizer.GetRequiredString("Done");
         applySkin();
      }
      #endregion

      #region Open/Close
      public override void OpenScreen()
      {
         // When called from another thread, the call is rerun on the control's thread and this
         // call returns at once.
         if (this.InvokeRequired)
         {
            Invoke(new MethodInvoker(OpenScreen));
            return;
         }

         try
         {
            this.BringToFront();
            UpdateTargets();
            Show();
            registerTargetChangeNotifications();
         }
         finally
         {
            // Runs even if the refresh, Show or subscription throws, so the base class still
            // records the screen as opened.
            base.OpenScreen();
         }
      }

      public override void CloseScreen()
      {
         if (this.InvokeRequired)
         {
            Invoke(new MethodInvoker(CloseScreen));
            return;
         }
         try
         {
            Hide();
            unRegisterTargetChangeNotifications();
         }
         catch (Exception x)
         {
            Shell.Log.Info(string.Format("TargetScreen.CloseScreen already called: {0}", x.Message));
         }
         finally
         {
            base.CloseScreen();
         }
      }
      #endregion

      #region Register/unregister target notification
      private void registerTargetChangeNotifications()
      {
         if (target1 != null) { target1.OnTagValueChange += this.OnTargetChanged; }
         if (target2 != null) { target2.OnTagValueChange += this.OnTargetChanged; }
         if (target3 != null) { target3.OnTagValueChange += this.OnTargetChanged; }
      }

      private void unRegisterTargetChangeNotifications()
      {
         if (target1 != null) { target1.OnTagValueChange -= this.OnTargetChanged; }
         if (target2 != null) { target2.OnTagValueChange -= this.OnTargetChanged; }
         if (target3 != null) { target3.OnTagValueChange -= this.OnTargetChanged; }
      }
      #endregion

      #region Initializations
      void applySkin()
      {
         HmiSkinner.Apply(this);

         HmiSkinner.Apply(panelControl, SkinType.Light);

         HmiSkinner.Apply(lbTitle, SkinType.Light);
         HmiSkinner.Apply(pnl1, SkinType.Sub);
         HmiSkinner.Apply(lbGas1, SkinType.Sub);
         HmiSkinner.Apply(btTarget1, SkinType.Editable);
         HmiSkinner.Apply(lbUnits1, SkinType.Sub);
         HmiSkinner.Apply(pnl2, SkinType.Sub);
         HmiSkinner.Apply(lbGas2, SkinType.Sub);
         HmiSkinner.Apply(btTarget2, SkinType.Editable);
         HmiSkinner.Apply(lbUnits2, SkinType.Sub);
         HmiSkinner.Apply(pnl3, SkinType.Sub);
         HmiSkinner.Apply(lbGas3, SkinType.Sub);
         HmiSkinner.Apply(btTarget3, SkinType.Editable);
         HmiSkinner.Apply(lbUnits3, SkinType.Sub);

         HmiSkinner.Apply(btDone, SkinType.Regular);
      }

      void Initialize(bool doSpan)
      {
         if (this.InvokeRequired)
         {
            Invoke(new MethodInvoker<bool>(Initialize), doSpan);
            return;
         }
         try
         {
            lbTitle.Text = doSpan
               ? Localizer.GetRequiredString("SpanTargetValues")
               : Localizer.GetRequiredString("ZeroTargetValues");

            pnl1.Visible = false;
            pnl2.Visible = false;
            pnl3.Visible = false;
         }
         catch (Exception ex)
         {
            Shell.Log.Error(string.Format("Failed to initialize Target screen: {0}", ex.Message));
         }
      }

      /// <summary>
      /// Span mode takes SpanSetpoint only if the tag can span, and zero mode takes ZeroSetpoint
      /// only if it can zero. Otherwise source keeps whatever it already held. The gas label and
      /// the row are shown only when source ends up non-null.
      /// </summary>
      void init_target(TagSingularConcentration tag, ref TagDouble source, ref HmiLabel display, ref HmiRoundPanel box)
      {
         if (tag.canSpan && doSpan) { source = tag.SpanSetpoint; }
         else if (tag.canZero && !doSpan) { source = tag.ZeroSetpoint; }

         if (source != null)
         {
            display.Text = Conc.GasNameFromTagHmiLabel(tag.Concentration.HmiLabel);
            box.Visible = true;
         }
      }

      public void LoadGasTags(List<TagSingularConcentration> concs)
      {
         // The arrays start from the current field values. Passing elements by ref lets
         // init_target write into them, and the results are copied back to the fields at the end.
         TagDouble[] targ = { target1, target2, target3 };
         HmiLabel[] lbl = { lbGas1, lbGas2, lbGas3 };
         HmiRoundPanel[] pnl = { pnl1, pnl2, pnl3 };
         int i = 0;

         // The slot index moves on only when a setpoint was found, so tags without one leave no
         // gap. On a fresh screen in span mode with [A cannot span, B, C], A leaves slot 0 null, B
         // fills slot 0 and C fills slot 1. target3 stays null and its row stays hidden. Tags
         // after the third filled slot are ignored.
         foreach (TagSingularConcentration tag in concs)
         {
            init_target(tag, ref targ[i], ref lbl[i], ref pnl[i]);
            if (targ[i] != null) { i++; }
            if (i == 3) { break; }
         }
         target1 = targ[0];
         target2 = targ[1];
         target3 = targ[2];
      }
      #endregion

      #region Events
      private void btDone_Click(object sender, EventArgs e)
      {
         this.CloseScreen();
      }

      /// <summary>
      /// Writes the string returned by Shell.ShowEditor into the tag. Any exception is swallowed,
      /// so a failed edit changes nothing on screen. The buttons update only through
      /// OnTargetChanged.
      /// </summary>
      void EditTarget(TagDouble target)
      {
         if (this.InvokeRequired)
         {
            Invoke(new MethodInvoker<TagDouble>(EditTarget), target);
            return;
         }
         try
         {
            if (target != null)
            {
               target.EU.HmiValueStr = Shell.ShowEditor(target);
            }
         }
         catch { }
      }

      /// <summary>
      /// Copies each loaded tag's formatted value and units into its button and label.
      /// </summary>
      void UpdateTargets()
      {
         if (this.InvokeRequired)
         {
            Invoke(new MethodInvoker(UpdateTargets));
            return;
         }

         if (target1 != null)
         {
            btTarget1.Text = target1.EU.HmiValueStr;
            lbUnits1.Text = target1.EU.HmiUnitsStr;
         }

         if (target2 != null)
         {
            btTarget2.Text = target2.EU.HmiValueStr;
            lbUnits2.Text = target2.EU.HmiUnitsStr;
         }

         if (target3 != null)
         {
            btTarget3.Text = target3.EU.HmiValueStr;
            lbUnits3.Text = target3.EU.HmiUnitsStr;
         }
      }

      private void btTarget1_Click(object sender, EventArgs e)
      {
         EditTarget(target1);
      }

      private void btTarget2_Click(object sender, EventArgs e)
      {
         EditTarget(target2);
      }

      private void btTarget3_Click(object sender, EventArgs e)
      {
         EditTarget(target3);
      }

      /// <summary>
      /// Raised by the tags, possibly off the UI thread. UpdateTargets marshals itself onto the
      /// control's thread.
      /// </summary>
      private void OnTargetChanged(object sender, TagEventArgs e)
      {
         UpdateTargets();
      }
      #endregion

      #region Component Designer generated code
      /// <summary>
      /// Layout of three identical rows at y 49, 135 and 223 inside panelControl, with the Done
      /// button placed below the panel.
      /// </summary>
      private void InitializeComponent()
      {
         this.panelControl = new HmiRoundPanel();
         this.pnl3 = new HmiRoundPanel();
         this.lbGas3 = new HmiLabel();
         this.btTarget3 = new HmiButton();
         this.lbUnits3 = new HmiLabel();
         this.pnl2 = new HmiRoundPanel();
         this.lbGas2 = new HmiLabel();
         this.btTarget2 = new HmiButton();
         this.lbUnits2 = new HmiLabel();
         this.pnl1 = new HmiRoundPanel();
         this.lbGas1 = new HmiLabel();
         this.btTarget1 = new HmiButton();
         this.lbUnits1 = new HmiLabel();
         this.lbTitle = new HmiLabel();
         this.btDone = new HmiButton();
         this.panelControl.SuspendLayout();
         this.pnl3.SuspendLayout();
         this.pnl2.SuspendLayout();
         this.pnl1.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelControl
         // 
         this.panelControl.BorderWidth = 2F;
         this.panelControl.Controls.Add(this.pnl3);
         this.panelControl.Controls.Add(this.pnl2);
         this.panelControl.Controls.Add(this.pnl1);
         this.panelControl.Controls.Add(this.lbTitle);
         this.panelControl.GradientBackground.Color1 = System.Drawing.Color.LightGray;
         this.panelControl.GradientBackground.Color4 = System.Drawing.Color.DarkGray;
         this.panelControl.Location = new System.Drawing.Point(0, 0);
         this.panelControl.Name = "panelControl";
         this.panelControl.Radius = 15;
         this.panelControl.Size = new System.Drawing.Size(582, 311);
         // 
         // pnl3
         // 
         this.pnl3.Controls.Add(this.lbGas3);
         this.pnl3.Controls.Add(this.btTarget3);
         this.pnl3.Controls.Add(this.lbUnits3);
         this.pnl3.GradientBackground.Color1 = System.Drawing.Color.White;
         this.pnl3.GradientBackground.Color4 = System.Drawing.Color.White;
         this.pnl3.Location = new System.Drawing.Point(10, 223);
         this.pnl3.Name = "pnl3";
         this.pnl3.Radius = 15;
         this.pnl3.Size = new System.Drawing.Size(504, 72);
         // 
         // lbGas3
         // 
         this.lbGas3.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbGas3.BackColor = System.Drawing.Color.Transparent;
         this.lbGas3.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbGas3.Location = new System.Drawing.Point(10, 10);
         this.lbGas3.Name = "lbGas3";
         this.lbGas3.Size = new System.Drawing.Size(152, 50);
         this.lbGas3.Text = "Gas3";
         this.lbGas3.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
         this.lbGas3.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // btTarget3
         // 
         this.btTarget3.DialogResult = System.Windows.Forms.DialogResult.None;
         this.btTarget3.DisabledBackColor = System.Drawing.Color.Empty;
         this.btTarget3.DisabledColor = System.Drawing.Color.Empty;
         this.btTarget3.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.btTarget3.ForeColor = System.Drawing.Color.White;
         this.btTarget3.Location = new System.Drawing.Point(176, 10);
         this.btTarget3.Name = "btTarget3";
         this.btTarget3.Size = new System.Drawing.Size(150, 50);
         this.btTarget3.TabIndex = 6;
         this.btTarget3.Text = "Target3";
         this.btTarget3.Click += new System.EventHandler(this.btTarget3_Click);
         // 
         // lbUnits3
         // 
         this.lbUnits3.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbUnits3.BackColor = System.Drawing.Color.Transparent;
         this.lbUnits3.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbUnits3.Location = new System.Drawing.Point(342, 10);
         this.lbUnits3.Name = "lbUnits3";
         this.lbUnits3.Size = new System.Drawing.Size(92, 50);
         this.lbUnits3.Text = "Units3";
         this.lbUnits3.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // pnl2
         // 
         this.pnl2.Controls.Add(this.lbGas2);
         this.pnl2.Controls.Add(this.btTarget2);
         this.pnl2.Controls.Add(this.lbUnits2);
         this.pnl2.GradientBackground.Color1 = System.Drawing.Color.White;
         this.pnl2.GradientBackground.Color4 = System.Drawing.Color.White;
         this.pnl2.Location = new System.Drawing.Point(10, 135);
         this.pnl2.Name = "pnl2";
         this.pnl2.Radius = 15;
         this.pnl2.Size = new System.Drawing.Size(504, 72);
         // 
         // lbGas2
         // 
         this.lbGas2.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbGas2.BackColor = System.Drawing.Color.Transparent;
         this.lbGas2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbGas2.Location = new System.Drawing.Point(10, 10);
         this.lbGas2.Name = "lbGas2";
         this.lbGas2.Size = new System.Drawing.Size(152, 50);
         this.lbGas2.Text = "Gas2";
         this.lbGas2.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
         this.lbGas2.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // btTarget2
         // 
         this.btTarget2.DialogResult = System.Windows.Forms.DialogResult.None;
         this.btTarget2.DisabledBackColor = System.Drawing.Color.Empty;
         this.btTarget2.DisabledColor = System.Drawing.Color.Empty;
         this.btTarget2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.btTarget2.ForeColor = System.Drawing.Color.White;
         this.btTarget2.Location = new System.Drawing.Point(176, 10);
         this.btTarget2.Name = "btTarget2";
         this.btTarget2.Size = new System.Drawing.Size(150, 50);
         this.btTarget2.TabIndex = 6;
         this.btTarget2.Text = "Target2";
         this.btTarget2.Click += new System.EventHandler(this.btTarget2_Click);
         // 
         // lbUnits2
         // 
         this.lbUnits2.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbUnits2.BackColor = System.Drawing.Color.Transparent;
         this.lbUnits2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbUnits2.Location = new System.Drawing.Point(342, 10);
         this.lbUnits2.Name = "lbUnits2";
         this.lbUnits2.Size = new System.Drawing.Size(92, 50);
         this.lbUnits2.Text = "Units2";
         this.lbUnits2.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // pnl1
         // 
         this.pnl1.Controls.Add(this.lbGas1);
         this.pnl1.Controls.Add(this.btTarget1);
         this.pnl1.Controls.Add(this.lbUnits1);
         this.pnl1.GradientBackground.Color1 = System.Drawing.Color.White;
         this.pnl1.GradientBackground.Color4 = System.Drawing.Color.White;
         this.pnl1.Location = new System.Drawing.Point(10, 49);
         this.pnl1.Name = "pnl1";
         this.pnl1.Radius = 15;
         this.pnl1.Size = new System.Drawing.Size(504, 72);
         // 
         // lbGas1
         // 
         this.lbGas1.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbGas1.BackColor = System.Drawing.Color.Transparent;
         this.lbGas1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbGas1.Location = new System.Drawing.Point(10, 10);
         this.lbGas1.Name = "lbGas1";
         this.lbGas1.Size = new System.Drawing.Size(152, 50);
         this.lbGas1.Text = "Gas1";
         this.lbGas1.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
         this.lbGas1.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // btTarget1
         // 
         this.btTarget1.DialogResult = System.Windows.Forms.DialogResult.None;
         this.btTarget1.DisabledBackColor = System.Drawing.Color.Empty;
         this.btTarget1.DisabledColor = System.Drawing.Color.Empty;
         this.btTarget1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.btTarget1.ForeColor = System.Drawing.Color.White;
         this.btTarget1.Location = new System.Drawing.Point(176, 10);
         this.btTarget1.Name = "btTarget1";
         this.btTarget1.Size = new System.Drawing.Size(150, 50);
         this.btTarget1.TabIndex = 6;
         this.btTarget1.Text = "Target1";
         this.btTarget1.Click += new System.EventHandler(this.btTarget1_Click);
         // 
         // lbUnits1
         // 
         this.lbUnits1.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbUnits1.BackColor = System.Drawing.Color.Transparent;
         this.lbUnits1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbUnits1.Location = new System.Drawing.Point(342, 10);
         this.lbUnits1.Name = "lbUnits1";
         this.lbUnits1.Size = new System.Drawing.Size(92, 50);
         this.lbUnits1.Text = "Units1";
         this.lbUnits1.TextAlignVertical = System.Drawing.StringAlignment.Center;
         // 
         // lbTitle
         // 
         this.lbTitle.AutoTrim = HmiLabel.TrimType.TrimOff;
         this.lbTitle.BackColor = System.Drawing.Color.Transparent;
         this.lbTitle.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
         this.lbTitle.Location = new System.Drawing.Point(25, 4);
         this.lbTitle.Name = "lbTitle";
         this.lbTitle.Size = new System.Drawing.Size(202, 38);
         this.lbTitle.Text = "Target Value";
         // 
         // btDone
         // 
         this.btDone.DialogResult = System.Windows.Forms.DialogResult.None;
         this.btDone.DisabledBackColor = System.Drawing.Color.Empty;
         this.btDone.DisabledColor = System.Drawing.Color.Empty;
         this.btDone.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
         this.btDone.Location = new System.Drawing.Point(433, 331);
         this.btDone.Name = "btDone";
         this.btDone.Size = new System.Drawing.Size(120, 50);
         this.btDone.TabIndex = 3;
         this.btDone.Text = "Done";
         this.btDone.Click += new System.EventHandler(this.btDone_Click);
         // 
         // MultiTargetScreen
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.Controls.Add(this.panelControl);
         this.Controls.Add(this.btDone);
         this.Name = "TargetScreen";
         this.Size = new System.Drawing.Size(582, 390);
         this.panelControl.ResumeLayout(false);
         this.pnl3.ResumeLayout(false);
         this.pnl2.ResumeLayout(false);
         this.pnl1.ResumeLayout(false);
         this.ResumeLayout(false);
      }
      #endregion
   }
}
