// Stand-in for the package NLog.Windows.Forms (not served): targets that append each log line to a
// named control (a RichTextBox or a ListBox) on a named open form.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NLog;
using NLog.Conditions;
using NLog.Targets;

namespace NLog.Windows.Forms
{
    public class RichTextBoxRowColoringRule
    {
        public RichTextBoxRowColoringRule(string condition, string fontColor, string backgroundColor)
        {
            Condition = ConditionParser.ParseExpression(condition);
            FontColor = fontColor;
            BackgroundColor = backgroundColor;
        }

        public ConditionExpression Condition { get; private set; }
        public string FontColor { get; private set; }
        public string BackgroundColor { get; private set; }
    }

    public class FormControlTarget : TargetWithLayout
    {
        public string ControlName { get; set; }
        public string FormName { get; set; }

        protected override void Write(LogEventInfo logEvent)
        {
            Append(logEvent, Layout.Render(logEvent));
        }

        // Finds the control on the open form of that name (a top-level form or one docked inside
        // another) and appends the text on the control's thread.
        protected void Append(LogEventInfo logEvent, string text)
        {
            Control control = FindControl();
            if (control == null || control.IsDisposed || !control.IsHandleCreated)
                return;
            control.BeginInvoke((MethodInvoker)delegate
            {
                if (!control.IsDisposed)
                    AppendTo(control, logEvent, text);
            });
        }

        protected virtual void AppendTo(Control control, LogEventInfo logEvent, string text)
        {
            ListBox listBox = control as ListBox;
            if (listBox != null)
                listBox.Items.Add(text);
            else
                control.Text += text + Environment.NewLine;
        }

        private Control FindControl()
        {
            if (string.IsNullOrEmpty(FormName) || string.IsNullOrEmpty(ControlName))
                return null;
            foreach (Form open in Application.OpenForms)
            {
                List<Control> forms = new List<Control>();
                if (open.Name == FormName)
                    forms.Add(open);
                forms.AddRange(open.Controls.Find(FormName, true));
                foreach (Control form in forms)
                {
                    Control[] found = form.Controls.Find(ControlName, true);
                    if (form is Form && found.Length > 0)
                        return found[0];
                }
            }
            return null;
        }
    }

    public class RichTextBoxTarget : FormControlTarget
    {
        private readonly List<RichTextBoxRowColoringRule> rowColoringRules = new List<RichTextBoxRowColoringRule>();

        public bool UseDefaultRowColoringRules { get; set; }

        public IList<RichTextBoxRowColoringRule> RowColoringRules
        {
            get { return rowColoringRules; }
        }

        protected override void AppendTo(Control control, LogEventInfo logEvent, string text)
        {
            RichTextBox box = control as RichTextBox;
            if (box == null)
            {
                base.AppendTo(control, logEvent, text);
                return;
            }
            Color fore = box.ForeColor, back = box.BackColor;
            foreach (RichTextBoxRowColoringRule rule in rowColoringRules)
            {
                if (true.Equals(rule.Condition.Evaluate(logEvent)))
                {
                    fore = Color.FromName(rule.FontColor);
                    back = Color.FromName(rule.BackgroundColor);
                    break;
                }
            }
            // Here only error and fatal turn red and warn orange. NLog's own default rules also
            // color fatal white on red, and debug and trace gray.
            if (UseDefaultRowColoringRules && rowColoringRules.Count == 0)
            {
                if (logEvent.Level >= LogLevel.Error)
                    fore = Color.Red;
                else if (logEvent.Level == LogLevel.Warn)
                    fore = Color.Orange;
            }
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = fore;
            box.SelectionBackColor = back;
            box.AppendText(text + Environment.NewLine);
        }
    }
}
