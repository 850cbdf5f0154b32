/*
 * Provides an on-screen touch keyboard that edits the Text of the IInputValue passed to
 * ShowInputPad. Every button feeds one click handler, which dispatches on the button's caption.
 * The shift, caps and sym keys rewrite the captions of the letter and digit keys. Any other key
 * appends its current caption to the input, so what is shown on a key is exactly what gets typed.
 * Mode state lives in three flags, and each mode key's on/off look is kept only by swapping its
 * colours, so every flag flip must be paired with exactly one invertKeyColor call. ENTER and
 * CANCEL only raise OnClose and OnCancel; they do not hide the pad themselves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Cylavel.Common;
using System.Drawing;

namespace Cylavel.HMI.Controls.Editors
{
    internal class AlphaNumericKeyboard : UserControl, IInputPad<IInputValue>, IInputControl
    {
        private IInputValue input;
        private bool isShift;
        private bool isCaps;
        private bool isSyms;
        private EventHandler onClosed;
        private EventHandler onCanceled;
        private System.ComponentModel.IContainer components;
        private Button bt1;
        private Button btQ;
        private Button btA;
        private Button btZ;
        private Button btSpace;
        private Button bt2;
        private Button bt3;
        private Button btBack;
        private Button btENTER;
        private Button btCaps;
        private Button btShift;
        private Button bt4;
        private Button bt5;
        private Button bt6;
        private Button bt7;
        private Button bt8;
        private Button bt9;
        private Button bt0;
        private Button btX;
        private Button btC;
        private Button btV;
        private Button btB;
        private Button btN;
        private Button btM;
        private Button btDot;
        private Button btS;
        private Button btD;
        private Button btF;
        private Button btG;
        private Button btH;
        private Button btJ;
        private Button btK;
        private Button btL;
        private Button btW;
        private Button btE;
        private Button btR;
        private Button btT;
        private Button btY;
        private Button btU;
        private Button btI;
        private Button btO;
        private Button btP;
        private Button btSym;
        private Button btCancel;
        private Button button2;
        List<Button> numericKeys = new List<Button>();
        List<Button> alphaKeys = new List<Button>();
     
        public AlphaNumericKeyboard()
        {
            InitializeComponent();
            // The digits must be added in order 0 to 9, because symKeyboard restores captions by
            // index, so numericKeys[i] must be the button for digit i.
            numericKeys.AddRange(new []{bt0, bt1, bt2, bt3, bt4, bt5, bt6, bt7, bt8, bt9});
            alphaKeys.AddRange(new[] { btA,btB,  btC,  btD,  btE,  btF,  btG,  btH,  btI,  btJ,  btK,  btL,  btM,  btN,  btO,  btP, btQ,  btR,  btS,  btT,  btU,  btV,  btW,  btX,  btY,  btZ });
           
            foreach (var ctl in Controls)
            {
                Button b = ctl as Button;
                if (b != null)
                {
                    // Black on gray is the "off" look; invertKeyColor swaps to gray on black for
                    // "on".
                    b.ForeColor = Color.Black;
                    b.BackColor = Color.Gray;
                }
            }

            // Caps starts off, so this turns it on: letters become upper case and btCaps is drawn
            // highlighted.
            setCaps(true);
        }

        public event EventHandler OnClose
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onClosed += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onClosed -= value; }
        }

        public event EventHandler OnCancel
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onCanceled += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onCanceled -= value; }
        }

        public void ShowInputPad(IInputValue input)
        {
            this.input = input;
            // Clicks are ignored while no input is attached, so the input must be set before the
            // pad is shown.
            Enabled = true;
            Visible = true;
            BringToFront();
        }

        public void HideInputPad()
        {
            // Clearing the input makes any later key press a no-op until ShowInputPad is called
            // again.
            input = null;
            
            Enabled = false;
            Visible = false;
        }

        public IInputValue Input
        {
            get { return this.input; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // Draws a 2-pixel border in ForeColor, inset 2 pixels so the whole pen width stays
                // inside the control.
                using (Pen p = new Pen(ForeColor, 2))
                {//border
                    e.Graphics.DrawRectangle(p, 2, 2, Width - 4, Height - 4);
                }
            
            }
            finally
            {
                // Runs in finally so the base painting still happens if drawing the border throws.
                base.OnPaint(e);
            }
        }

        private void bt_Click(object sender, EventArgs e)
        {
            if (Input == null)
            {
                return;
            }
            var bt = sender as Button;
            if (bt == null)
            {
                return;
            }

            // Upper-casing lets captions such as "Back" and "Sym" match the case labels. Letter
            // keys never match these labels, so they fall through to the default branch.
            string text = bt.Text.ToUpper();
            switch (text)
            {
                case "SHIFT":
                    // Shift is ignored while caps is on, since letters are already upper case.
                    if (isCaps) return;
                    isShift = !isShift;
                    shiftKeyboard(isShift);
                    invertKeyColor(btShift);
                    break;
                case "CAPS":
                    setCaps(!isCaps);
                    break;
                case "SYM":
                    isSyms = !isSyms;
                    symKeyboard();
                    invertKeyColor(btSym);
                    break;
                case "BACK":
                    // On empty text there is nothing to remove, so the press does nothing.
                    if (Input.Text.Length > 0)
                    {
                        Input.Text = Input.Text.Remove(Input.Text.Length - 1, 1);
                    }
                    break;
                case "CANCEL":
                    EventsHelper.FireEvent(onCanceled, this, EventArgs.Empty);
                    break;
                case "ENTER":
                    EventsHelper.FireEvent(onClosed, this, EventArgs.Empty);
                    break;
                default:
                    // The caption already carries the current case or symbol, so it is appended as
                    // is.
                    Input.Text += bt.Text;
                    // Shift is one-shot: after one character the letters return to lower case and
                    // the shift highlight is swapped back.
                    if (this.isShift)
                    {
                        this.isShift = false;
                        shiftKeyboard(this.isShift);
                        invertKeyColor(btShift);
                    } 
                    // Sym is also one-shot, but only typing one of the ten digit-row keys ends it;
                    // letters typed while sym is on leave it active.
                    if (isSyms && numericKeys.Contains(bt))
                    {
                        this.isSyms = false;
                        symKeyboard();
                        invertKeyColor(btSym);
                    }
                    break;
            }
        }

        void setCaps(bool caps)
        {
            this.isCaps = caps;
            // Turning caps on cancels a pending shift and removes its highlight, so the two never
            // show together.
            if (this.isCaps && isShift)
            {
                isShift = false;
                invertKeyColor(btShift);
            }
            shiftKeyboard(this.isCaps);
            // Swapped on every call, so the highlight stays in step with isCaps only if each call
            // flips the flag, as both callers do.
            invertKeyColor(btCaps);
           
        }

        void invertKeyColor(Button bt)
        {
           // The highlight state is held only in the colours; calling this twice restores the
           // original look.
           Color tmp = bt.ForeColor;
           bt.ForeColor = bt.BackColor;
           bt.BackColor = tmp;
        }

        void shiftKeyboard(bool keyboardState)
        {
            if (keyboardState)
            {
                foreach (var bt in alphaKeys)
                {
                  bt.Text =  bt.Text.ToUpper();
                }
            }
            else
            {
                foreach (var bt in alphaKeys)
                {
                    bt.Text = bt.Text.ToLower();
                }
            }
        }

        void symKeyboard()
        {
            if (isSyms)
            { 
                bt0.Text = "$";
                bt1.Text ="=";
                bt2.Text ="!";
                bt3.Text ="@";
                bt4.Text ="#";
                bt5.Text ="%";
                bt6.Text ="?";
                bt7.Text ="(";
                bt8.Text =")";
                bt9.Text ="-";
            }
            else
            {
                // Uses numericKeys[i] for digit i, relying on the order set in the constructor;
                // for example, index 7 is bt7 and gets "7".
                for (int i = 0; i <= 9; i++)
                {
                    numericKeys[i].Text = i.ToString();
                }
            }
         }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in a 745 by 245 control. Every button's Click is wired to bt_Click, so
        /// a button's caption alone decides what it does.
        /// </summary>
        private void InitializeComponent()
        {
            this.bt1 = new Button();
            this.btQ = new Button();
            this.btA = new Button();
            this.btZ = new Button();
            this.btSpace = new Button();
            this.bt2 = new Button();
            this.bt3 = new Button();
            this.btBack = new Button();
            this.btENTER = new Button();
            this.btCaps = new Button();
            this.btShift = new Button();
            this.bt4 = new Button();
            this.bt5 = new Button();
            this.bt6 = new Button();
            this.bt7 = new Button();
            this.bt8 = new Button();
            this.bt9 = new Button();
            this.bt0 = new Button();
            this.btX = new Button();
            this.btC = new Button();
            this.btV = new Button();
            this.btB = new Button();
            this.btN = new Button();
            this.btM = new Button();
            this.btDot = new Button();
            this.btS = new Button();
            this.btD = new Button();
            this.btF = new Button();
            this.btG = new Button();
            this.btH = new Button();
            this.btJ = new Button();
            this.btK = new Button();
            this.btL = new Button();
            this.btW = new Button();
            this.btE = new Button();
            this.btR = new Button();
            this.btT = new Button();
            this.btY = new Button();
            this.btU = new Button();
            this.btI = new Button();
            this.btO = new Button();
            this.btP = new Button();
            this.btSym = new Button();
            this.btCancel = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            // 
            // bt1
            // 
            this.bt1.BackColor = Color.Gray;
            this.bt1.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt1.Location = new Point(17, 3);
            this.bt1.Name = "bt1";
            this.bt1.Size = new Size(55, 45);
            this.bt1.TabIndex = 0;
            this.bt1.Text = "1";
            this.bt1.Click += new EventHandler(this.bt_Click);
            // 
            // btQ
            // 
            this.btQ.BackColor = Color.Gray;
            this.btQ.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btQ.Location = new Point(47, 51);
            this.btQ.Name = "btQ";
            this.btQ.Size = new Size(55, 45);
            this.btQ.TabIndex = 1;
            this.btQ.Text = "q";
            this.btQ.Click += new EventHandler(this.bt_Click);
            // 
            // btA
            // 
            this.btA.BackColor = Color.Gray;
            this.btA.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btA.Location = new Point(79, 99);
            this.btA.Name = "btA";
            this.btA.Size = new Size(55, 45);
            this.btA.TabIndex = 2;
            this.btA.Text = "a";
            this.btA.Click += new EventHandler(this.bt_Click);
            // 
            // btZ
            // 
            this.btZ.BackColor = Color.Gray;
            this.btZ.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btZ.Location = new Point(113, 148);
            this.btZ.Name = "btZ";
            this.btZ.Size = new Size(55, 45);
            this.btZ.TabIndex = 3;
            this.btZ.Text = "z";
            this.btZ.Click += new EventHandler(this.bt_Click);
            // 
            // btSpace
            // 
            this.btSpace.BackColor = Color.Gray;
            this.btSpace.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btSpace.Location = new Point(140, 197);
            this.btSpace.Name = "btSpace";
            this.btSpace.Size = new Size(421, 45);
            this.btSpace.TabIndex = 5;
            this.btSpace.Text = "S P A C E";
            this.btSpace.Click += new EventHandler(this.bt_Click);
            // 
            // bt2
            // 
            this.bt2.BackColor = Color.Gray;
            this.bt2.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt2.Location = new Point(78, 3);
            this.bt2.Name = "bt2";
            this.bt2.Size = new Size(55, 45);
            this.bt2.TabIndex = 6;
            this.bt2.Text = "2";
            this.bt2.Click += new EventHandler(this.bt_Click);
            // 
            // bt3
            // 
            this.bt3.BackColor = Color.Gray;
            this.bt3.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt3.Location = new Point(139, 3);
            this.bt3.Name = "bt3";
            this.bt3.Size = new Size(55, 45);
            this.bt3.TabIndex = 7;
            this.bt3.Text = "3";
            this.bt3.Click += new EventHandler(this.bt_Click);
            // 
            // btBack
            // 
            this.btBack.BackColor = Color.Gray;
            this.btBack.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btBack.Location = new Point(627, 3);
            this.btBack.Name = "btBack";
            this.btBack.Size = new Size(115, 45);
            this.btBack.TabIndex = 15;
            this.btBack.Text = "Back";
            this.btBack.Click += new EventHandler(this.bt_Click);
            // 
            // btENTER
            // 
            this.btENTER.BackColor = Color.Gray;
            this.btENTER.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btENTER.Location = new Point(623, 197);
            this.btENTER.Name = "btENTER";
            this.btENTER.Size = new Size(119, 45);
            this.btENTER.TabIndex = 16;
            this.btENTER.Text = "ENTER";
            this.btENTER.Click += new EventHandler(this.bt_Click);
            // 
            // btCaps
            // 
            this.btCaps.BackColor = Color.Gray;
            this.btCaps.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btCaps.Location = new Point(4, 148);
            this.btCaps.Name = "btCaps";
            this.btCaps.Size = new Size(98, 45);
            this.btCaps.TabIndex = 17;
            this.btCaps.Text = "CAPS";
            this.btCaps.Click += new EventHandler(this.bt_Click);
            // 
            // btShift
            // 
            this.btShift.BackColor = Color.Gray;
            this.btShift.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btShift.Location = new Point(3, 197);
            this.btShift.Name = "btShift";
            this.btShift.Size = new Size(119, 45);
            this.btShift.TabIndex = 18;
            this.btShift.Text = "SHIFT";
            this.btShift.Click += new EventHandler(this.bt_Click);
            // 
            // bt4
            // 
            this.bt4.BackColor = Color.Gray;
            this.bt4.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt4.Location = new Point(200, 3);
            this.bt4.Name = "bt4";
            this.bt4.Size = new Size(55, 45);
            this.bt4.TabIndex = 19;
            this.bt4.Text = "4";
            this.bt4.Click += new EventHandler(this.bt_Click);
            // 
            // bt5
            // 
            this.bt5.BackColor = Color.Gray;
            this.bt5.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt5.Location = new Point(261, 3);
            this.bt5.Name = "bt5";
            this.bt5.Size = new Size(55, 45);
            this.bt5.TabIndex = 20;
            this.bt5.Text = "5";
            this.bt5.Click += new EventHandler(this.bt_Click);
            // 
            // bt6
            // 
            this.bt6.BackColor = Color.Gray;
            this.bt6.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt6.Location = new Point(322, 3);
            this.bt6.Name = "bt6";
            this.bt6.Size = new Size(55, 45);
            this.bt6.TabIndex = 21;
            this.bt6.Text = "6";
            this.bt6.Click += new EventHandler(this.bt_Click);
            // 
            // bt7
            // 
            this.bt7.BackColor = Color.Gray;
            this.bt7.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt7.Location = new Point(383, 3);
            this.bt7.Name = "bt7";
            this.bt7.Size = new Size(55, 45);
            this.bt7.TabIndex = 22;
            this.bt7.Text = "7";
            this.bt7.Click += new EventHandler(this.bt_Click);
            // 
            // bt8
            // 
            this.bt8.BackColor = Color.Gray;
            this.bt8.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt8.Location = new Point(444, 3);
            this.bt8.Name = "bt8";
            this.bt8.Size = new Size(55, 45);
            this.bt8.TabIndex = 23;
            this.bt8.Text = "8";
            this.bt8.Click += new EventHandler(this.bt_Click);
            // 
            // bt9
            // 
            this.bt9.BackColor = Color.Gray;
            this.bt9.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt9.Location = new Point(505, 3);
            this.bt9.Name = "bt9";
            this.bt9.Size = new Size(55, 45);
            this.bt9.TabIndex = 24;
            this.bt9.Text = "9";
            this.bt9.Click += new EventHandler(this.bt_Click);
            // 
            // bt0
            // 
            this.bt0.BackColor = Color.Gray;
            this.bt0.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.bt0.Location = new Point(566, 3);
            this.bt0.Name = "bt0";
            this.bt0.Size = new Size(55, 45);
            this.bt0.TabIndex = 25;
            this.bt0.Text = "0";
            this.bt0.Click += new EventHandler(this.bt_Click);
            // 
            // btX
            // 
            this.btX.BackColor = Color.Gray;
            this.btX.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btX.Location = new Point(174, 148);
            this.btX.Name = "btX";
            this.btX.Size = new Size(55, 45);
            this.btX.TabIndex = 26;
            this.btX.Text = "x";
            this.btX.Click += new EventHandler(this.bt_Click);
            // 
            // btC
            // 
            this.btC.BackColor = Color.Gray;
            this.btC.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btC.Location = new Point(235, 148);
            this.btC.Name = "btC";
            this.btC.Size = new Size(55, 45);
            this.btC.TabIndex = 27;
            this.btC.Text = "c";
            this.btC.Click += new EventHandler(this.bt_Click);
            // 
            // btV
            // 
            this.btV.BackColor = Color.Gray;
            this.btV.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btV.Location = new Point(296, 148);
            this.btV.Name = "btV";
            this.btV.Size = new Size(55, 45);
            this.btV.TabIndex = 28;
            this.btV.Text = "v";
            this.btV.Click += new EventHandler(this.bt_Click);
            // 
            // btB
            // 
            this.btB.BackColor = Color.Gray;
            this.btB.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btB.Location = new Point(357, 148);
            this.btB.Name = "btB";
            this.btB.Size = new Size(55, 45);
            this.btB.TabIndex = 29;
            this.btB.Text = "b";
            this.btB.Click += new EventHandler(this.bt_Click);
            // 
            // btN
            // 
            this.btN.BackColor = Color.Gray;
            this.btN.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btN.Location = new Point(418, 148);
            this.btN.Name = "btN";
            this.btN.Size = new Size(55, 45);
            this.btN.TabIndex = 30;
            this.btN.Text = "n";
            this.btN.Click += new EventHandler(this.bt_Click);
            // 
            // btM
            // 
            this.btM.BackColor = Color.Gray;
            this.btM.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btM.Location = new Point(479, 148);
            this.btM.Name = "btM";
            this.btM.Size = new Size(55, 45);
            this.btM.TabIndex = 31;
            this.btM.Text = "m";
            this.btM.Click += new EventHandler(this.bt_Click);
            // 
            // btDot
            // 
            this.btDot.BackColor = Color.Gray;
            this.btDot.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btDot.Location = new Point(540, 148);
            this.btDot.Name = "btDot";
            this.btDot.Size = new Size(55, 45);
            this.btDot.TabIndex = 32;
            this.btDot.Text = ".";
            this.btDot.Click += new EventHandler(this.bt_Click);
            // 
            // btS
            // 
            this.btS.BackColor = Color.Gray;
            this.btS.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btS.Location = new Point(140, 99);
            this.btS.Name = "btS";
            this.btS.Size = new Size(55, 45);
            this.btS.TabIndex = 33;
            this.btS.Text = "s";
            this.btS.Click += new EventHandler(this.bt_Click);
            // 
            // btD
            // 
            this.btD.BackColor = Color.Gray;
            this.btD.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btD.Location = new Point(201, 99);
            this.btD.Name = "btD";
            this.btD.Size = new Size(55, 45);
            this.btD.TabIndex = 34;
            this.btD.Text = "d";
            this.btD.Click += new EventHandler(this.bt_Click);
            // 
            // btF
            // 
            this.btF.BackColor = Color.Gray;
            this.btF.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btF.Location = new Point(262, 99);
            this.btF.Name = "btF";
            this.btF.Size = new Size(55, 45);
            this.btF.TabIndex = 35;
            this.btF.Text = "f";
            this.btF.Click += new EventHandler(this.bt_Click);
            // 
            // btG
            // 
            this.btG.BackColor = Color.Gray;
            this.btG.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btG.Location = new Point(323, 99);
            this.btG.Name = "btG";
            this.btG.Size = new Size(55, 45);
            this.btG.TabIndex = 36;
            this.btG.Text = "g";
            this.btG.Click += new EventHandler(this.bt_Click);
            // 
            // btH
            // 
            this.btH.BackColor = Color.Gray;
            this.btH.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btH.Location = new Point(384, 99);
            this.btH.Name = "btH";
            this.btH.Size = new Size(55, 45);
            this.btH.TabIndex = 37;
            this.btH.Text = "h";
            this.btH.Click += new EventHandler(this.bt_Click);
            // 
            // btJ
            // 
            this.btJ.BackColor = Color.Gray;
            this.btJ.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btJ.Location = new Point(445, 99);
            this.btJ.Name = "btJ";
            this.btJ.Size = new Size(55, 45);
            this.btJ.TabIndex = 38;
            this.btJ.Text = "j";
            this.btJ.Click += new EventHandler(this.bt_Click);
            // 
            // btK
            // 
            this.btK.BackColor = Color.Gray;
            this.btK.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btK.Location = new Point(506, 99);
            this.btK.Name = "btK";
            this.btK.Size = new Size(55, 45);
            this.btK.TabIndex = 39;
            this.btK.Text = "k";
            this.btK.Click += new EventHandler(this.bt_Click);
            // 
            // btL
            // 
            this.btL.BackColor = Color.Gray;
            this.btL.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btL.Location = new Point(567, 99);
            this.btL.Name = "btL";
            this.btL.Size = new Size(55, 45);
            this.btL.TabIndex = 40;
            this.btL.Text = "l";
            this.btL.Click += new EventHandler(this.bt_Click);
            // 
            // btW
            // 
            this.btW.BackColor = Color.Gray;
            this.btW.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btW.Location = new Point(108, 51);
            this.btW.Name = "btW";
            this.btW.Size = new Size(55, 45);
            this.btW.TabIndex = 41;
            this.btW.Text = "w";
            this.btW.Click += new EventHandler(this.bt_Click);
            // 
            // btE
            // 
            this.btE.BackColor = Color.Gray;
            this.btE.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btE.Location = new Point(169, 51);
            this.btE.Name = "btE";
            this.btE.Size = new Size(55, 45);
            this.btE.TabIndex = 42;
            this.btE.Text = "e";
            this.btE.Click += new EventHandler(this.bt_Click);
            // 
            // btR
            // 
            this.btR.BackColor = Color.Gray;
            this.btR.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btR.Location = new Point(230, 51);
            this.btR.Name = "btR";
            this.btR.Size = new Size(55, 45);
            this.btR.TabIndex = 43;
            this.btR.Text = "r";
            this.btR.Click += new EventHandler(this.bt_Click);
            // 
            // btT
            // 
            this.btT.BackColor = Color.Gray;
            this.btT.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btT.Location = new Point(291, 51);
            this.btT.Name = "btT";
            this.btT.Size = new Size(55, 45);
            this.btT.TabIndex = 44;
            this.btT.Text = "t";
            this.btT.Click += new EventHandler(this.bt_Click);
            // 
            // btY
            // 
            this.btY.BackColor = Color.Gray;
            this.btY.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btY.Location = new Point(352, 51);
            this.btY.Name = "btY";
            this.btY.Size = new Size(55, 45);
            this.btY.TabIndex = 45;
            this.btY.Text = "y";
            this.btY.Click += new EventHandler(this.bt_Click);
            // 
            // btU
            // 
            this.btU.BackColor = Color.Gray;
            this.btU.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btU.Location = new Point(413, 51);
            this.btU.Name = "btU";
            this.btU.Size = new Size(55, 45);
            this.btU.TabIndex = 46;
            this.btU.Text = "u";
            this.btU.Click += new EventHandler(this.bt_Click);
            // 
            // btI
            // 
            this.btI.BackColor = Color.Gray;
            this.btI.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btI.Location = new Point(474, 51);
            this.btI.Name = "btI";
            this.btI.Size = new Size(55, 45);
            this.btI.TabIndex = 47;
            this.btI.Text = "i";
            this.btI.Click += new EventHandler(this.bt_Click);
            // 
            // btO
            // 
            this.btO.BackColor = Color.Gray;
            this.btO.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btO.Location = new Point(535, 51);
            this.btO.Name = "btO";
            this.btO.Size = new Size(55, 45);
            this.btO.TabIndex = 48;
            this.btO.Text = "o";
            this.btO.Click += new EventHandler(this.bt_Click);
            // 
            // btP
            // 
            this.btP.BackColor = Color.Gray;
            this.btP.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btP.Location = new Point(596, 51);
            this.btP.Name = "btP";
            this.btP.Size = new Size(55, 45);
            this.btP.TabIndex = 49;
            this.btP.Text = "p";
            this.btP.Click += new EventHandler(this.bt_Click);
            // 
            // btSym
            // 
            this.btSym.BackColor = Color.Gray;
            this.btSym.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btSym.Location = new Point(657, 51);
            this.btSym.Name = "btSym";
            this.btSym.Size = new Size(85, 45);
            this.btSym.TabIndex = 50;
            this.btSym.Text = "Sym";
            this.btSym.Click += new EventHandler(this.bt_Click);
            // 
            // btCancel
            // 
            this.btCancel.BackColor = Color.Gray;
            this.btCancel.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.btCancel.Location = new Point(640, 122);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(102, 45);
            this.btCancel.TabIndex = 51;
            this.btCancel.Text = "CANCEL";
            this.btCancel.Click += new EventHandler(this.bt_Click);
            // 
            // button2
            // 
            this.button2.BackColor = Color.Gray;
            this.button2.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.button2.Location = new Point(140, 197);
            this.button2.Name = "button2";
            this.button2.Size = new Size(421, 45);
            this.button2.TabIndex = 5;
            this.button2.Text = " ";
            this.button2.Click += new EventHandler(this.bt_Click);
            // 
            // AlphaNumericKeyboard
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btSym);
            this.Controls.Add(this.btP);
            this.Controls.Add(this.btO);
            this.Controls.Add(this.btI);
            this.Controls.Add(this.btU);
            this.Controls.Add(this.btY);
            this.Controls.Add(this.btT);
            this.Controls.Add(this.btR);
            this.Controls.Add(this.btE);
            this.Controls.Add(this.btW);
            this.Controls.Add(this.btL);
            this.Controls.Add(this.btK);
            this.Controls.Add(this.btJ);
            this.Controls.Add(this.btH);
            this.Controls.Add(this.btG);
            this.Controls.Add(this.btF);
            this.Controls.Add(this.btD);
            this.Controls.Add(this.btS);
            this.Controls.Add(this.btDot);
            this.Controls.Add(this.btM);
            this.Controls.Add(this.btN);
            this.Controls.Add(this.btB);
            this.Controls.Add(this.btV);
            this.Controls.Add(this.btC);
            this.Controls.Add(this.btX);
            this.Controls.Add(this.bt0);
            this.Controls.Add(this.bt9);
            this.Controls.Add(this.bt8);
            this.Controls.Add(this.bt7);
            this.Controls.Add(this.bt6);
            this.Controls.Add(this.bt5);
            this.Controls.Add(this.bt4);
            this.Controls.Add(this.btShift);
            this.Controls.Add(this.btCaps);
            this.Controls.Add(this.btENTER);
            this.Controls.Add(this.btBack);
            this.Controls.Add(this.bt3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.bt2);
            this.Controls.Add(this.btSpace);
            this.Controls.Add(this.btZ);
            this.Controls.Add(this.btA);
            this.Controls.Add(this.btQ);
            this.Controls.Add(this.bt1);
            this.ForeColor = Color.Silver;
            this.Name = "AlphaNumericKeyboard";
            this.Size = new Size(745, 245);
            this.ResumeLayout(false);
        }
    }
}
