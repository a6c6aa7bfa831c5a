/*
 * Tests the model's rules by building each model from XML and driving its dialogs through Ui
 * handlers. Load, Cond and Act write the XML, and Arrow drives one connection attempt and returns
 * the refusal text. The UI tests run inside Ui.Run or JobTests.With and queue each dialog's
 * answers with Ui.When before the call that opens it.
 */
using System;
using System.Linq;
using System.Xml;
using Ixsalix.Windows;
using Xunit;

namespace Ixsalix.Tests
{
    /// <summary>
    /// The rules the jobs rest on: which arrows are refused, how the start condition is found,
    /// how deep undo and redo go, how pasted copies are re-identified, how a condition's values
    /// are edited and how names wrap on the diagram.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Every object string is joined inside one Model element named m, so ids passed to Cond
        /// must match Act ids for the arrows to resolve.
        /// </summary>
        static Model Load(params string[] objects)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Model><Name>m</Name>" + string.Concat(objects) + "</Model>");
            return new Model(doc.DocumentElement);
        }

        /// <summary>A condition whose arrows are given as "value=target id", with no id for none.</summary>
        static string Cond(string id, params string[] arrows)
        {
            // An empty target becomes the literal NULL, so "No=" gives ValueName No with
            // ValueObject NULL, while "Yes=a" points at a.
            return "<Condition><Id>" + id + "</Id><Name>" + id + "</Name><Prompt>" + id + "?</Prompt>" + string.Concat(arrows.Select(a =>
                "<ValueName>" + a.Split('=')[0] + "</ValueName><ValueObject>" + (a.Split('=')[1].Length == 0 ? "NULL" : a.Split('=')[1]) + "</ValueObject>")) + "</Condition>";
        }

        static string Act(string id)
        {
            return "<Action><Id>" + id + "</Id><Name>" + id + "</Name><Prompt>" + id + ".</Prompt></Action>";
        }

        /// <summary>Starts an arrow at from (answering the value dialog for a condition) and ends it at to.</summary>
        static string Arrow(Model model, string from, string value, string to)
        {
            // The handler is queued before the first ProcessConnection, because starting from a
            // condition opens the value dialog and the handler picks which value gets the arrow.
            if (value != null) Ui.When<AcquireStringComboBoxDialog>(d => { d.Value = value; Ui.Click(d, "ok"); });
            string start = model.ProcessConnection(model.Objects[from]);
            // A non-empty string means the start was refused, so the end is never tried.
            if (start.Length > 0) return start;
            string end = model.ProcessConnection(model.Objects[to]);
            // A refused end leaves the connection half made, so it is aborted to let the next
            // Arrow call start afresh.
            if (end.Length > 0) model.AbortConnection();
            return end;
        }

        [Fact]
        public void ProcessConnection_RefusesRepeatedSelfActionToConditionAndCompleteStarts()
        {
            Ui.Run(() =>
            {
                Model model = Load(Cond("c", "Yes=", "No="), Act("a"), Act("b"));
                model.StartConnection();
                Assert.Equal("", Arrow(model, "c", "Yes", "a"));
                // The loaded No value still reads NULL, since only Yes has been connected.
                Assert.Equal(new[] { "a", "NULL" }, model.Conditions[0].ValueIds);
                Assert.StartsWith("The condition is already connected to this object.", Arrow(model, "c", "No", "a"));
                Assert.Equal("The condition cannot be connected to itself.", Arrow(model, "c", "No", "c"));
                Assert.Equal("Actions cannot be connected to conditions.", Arrow(model, "a", null, "c"));
                Assert.Equal("", Arrow(model, "a", null, "b"));
                Assert.Equal(new[] { "b" }, model.Objects["a"].ValueIds);
                Assert.Equal("", Arrow(model, "c", "No", "b"));
                Assert.True(model.Conditions[0].Complete);
                // Once every value is linked, starting from the condition is refused before any
                // value dialog is needed.
                Assert.StartsWith("All values for the condition have been connected.", model.ProcessConnection(model.Objects["c"]));
                // The duplicate keeps both links, one from the first Arrow call and one from the
                // last.
                Assert.Equal(new[] { "a", "b" }, ((Model)model.Duplicate()).Conditions[0].Values.Select(v => v.Destination.Id));
            });
        }

        [Fact]
        public void ExecutionStart_NeedsExactlyOneCompleteUnreachedCondition()
        {
            Assert.Equal("There are no conditions defined.", Load(Act("a")).ExecutionStart());
            Assert.Equal("There are no actions defined.", Load(Cond("c", "Yes=")).ExecutionStart());
            string invalid = "The model is invalid or not complete.  The model cannot be executed." + Model.NL;
            // Both conditions are reached by no arrow, so there is no single start.
            Assert.StartsWith(invalid, Load(Cond("c", "Yes=a"), Cond("d", "Yes=a"), Act("a")).ExecutionStart());
            // The two conditions point at each other, so every condition is reached and none can
            // start.
            Assert.StartsWith(invalid, Load(Cond("c", "Yes=d"), Cond("d", "Yes=c"), Act("a")).ExecutionStart());
            // With c leading to d, c is the start, and the message ends by listing d because its
            // Yes value has no target.
            Assert.EndsWith("connected:" + Model.NL + "d" + Model.NL, Load(Cond("c", "Yes=d", "No=a"), Cond("d", "Yes="), Act("a")).ExecutionStart());
            // d comes first in the list, yet c is the start because no arrow reaches it, as the c?
            // prompt shows.
            Model model = Load(Cond("d", "Yes=a"), Cond("c", "Yes=d", "No=a"), Act("a"));
            Assert.Equal("", model.ExecutionStart());
            Assert.Equal("c?", model.ExecutionPrompt);
        }

        [Fact]
        public void UndoRedo_KeepTenEntriesAndStopAtTheFirst()
        {
            Application app = new Application();
            for (int i = 1; i <= 12; i++)
            {
                Model model = new Model();
                model.Name = "m" + i;
                app.PushUndoStack(model);
            }
            // Twelve pushes leave nine models that can be undone.
            Assert.Equal(9, app.UndoStackCount);
            string undone = "";
            Model step;
            while ((step = (Model)app.PopUndoStack()) != null) undone += step.Name + " ";
            // The pops never return m12, the last model pushed, nor anything older than m3.
            Assert.Equal("m11 m10 m9 m8 m7 m6 m5 m4 m3 ", undone);
            Assert.Equal(10, app.RedoStackCount);
            // Redo returns the models in the order they were undone last, m3 first and then m4.
            Assert.Equal("m3", ((Model)app.PopRedoStack()).Name);
            Assert.Equal("m4", ((Model)app.PopRedoStack()).Name);
            // A fresh push after undoing empties the redo stack.
            app.PushUndoStack(new Model());
            Assert.Equal(0, app.RedoStackCount);
            Assert.Null(app.PopRedoStack());
        }

        [Fact]
        public void Paste_GivesEachCopyNewIdsAndLinksItWithinItsOwnGroup()
        {
            JobTests.With(form =>
            {
                JobTests.Decision(form);
                Model model = JobTests.App(form).Model;
                Condition age = model.Conditions.Single();
                GraphicalObject approve = age.Values[0].Destination;
                JobTests.Click(form, age);
                // The Control click adds the Approve action to the selection, so the copy holds
                // both the condition and its target.
                JobTests.Click(form, approve, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.ControlKey);
                Ui.Click(form, "menuItemCopy");
                Ui.Click(form, "menuItemPaste");
                Ui.Click(form, "menuItemPaste");
                model = JobTests.App(form).Model;
                // Each of the two pastes adds a condition and an Approve copy, so the ids stay
                // unique, and the dictionary keys must follow the new ids.
                Assert.Equal(7, model.Objects.Values.Select(o => o.Id).Distinct().Count());
                Assert.All(model.Objects, pair => Assert.Equal(pair.Key, pair.Value.Id));
                foreach (Condition copy in model.Conditions.Where(c => c.Id != age.Id))
                {
                    GraphicalObject target = copy.Values[0].Destination;
                    Assert.True(target.Id != approve.Id && target.Name == "Approve" && model.Objects.ContainsKey(target.Id));
                    // Each copy's first value leads to its own Approve copy, never the original.
                    // Its second value has an empty id because its target was not copied.
                    Assert.Equal(new[] { target.Id, "" }, copy.ValueIds);
                }
            });
        }

        [Fact]
        public void ConditionDialog_KeepsValuesAndIdsInStepAndReportsOnlyRealChanges()
        {
            Ui.Run(() =>
            {
                Model model = Load(Cond("c", "Yes=a", "No=", "Maybe=b"), Act("a"), Act("b"));
                Condition condition = model.Conditions[0];
                Ui.When<ConditionDialog>(d => Ui.Click(d, "buttonOk"));
                // Clicking OK with nothing edited reports no change.
                Assert.False(condition.ShowPropertiesDialog());
                Ui.When<ConditionDialog>(d =>
                {
                    // Index 1 is No, the value with no target, so removing it shifts Maybe up
                    // while Maybe keeps its id b.
                    Ui.Get<System.Windows.Forms.ListBox>(d, "listBoxValues").SelectedIndex = 1;
                    Ui.Click(d, "buttonRemoveValue");
                    Ui.Type(d, "textBoxValue", "Later");
                    Ui.Click(d, "buttonAddValue");
                    Ui.Click(d, "buttonOk");
                });
                Assert.True(condition.ShowPropertiesDialog());
                Assert.Equal(new[] { "Yes", "Maybe", "Later" }, condition.Values.Select(v => v.Text));
                // The new Later value has an empty id and no destination, so the condition is no
                // longer complete.
                Assert.Equal(new[] { "a", "b", "" }, condition.ValueIds);
                Assert.Equal(new[] { "a", "b", null }, condition.Values.Select(v => v.Destination == null ? null : v.Destination.Id));
                Assert.False(condition.Complete);
                Ui.When<ConditionDialog>(d => { Ui.Type(d, "textBoxName", "Renamed"); Ui.Click(d, "buttonCancel"); });
                // Cancel reports no change and leaves the typed name unapplied.
                Assert.False(condition.ShowPropertiesDialog());
                Assert.Equal("c", condition.Name);
            });
        }

        [Fact]
        public void NameLines_BreakAtSpacesOrMidWordAndStopAtThree()
        {
            Action action = new Action();
            action.Name = "Abcdefghijklmnopqrstuvwxyzabcd efg";
            action.CreateLinesForGraphics();
            Assert.Equal(new[] { "Abcdefghijklmnopqrstuvwxy", "zabcd efg", "" }, new[] { action.Line1, action.Line2, action.Line3 });
            // Whole words fill each line, and none shown is longer than 25 characters. Only three
            // lines are kept, so fourteen and fifteen are dropped.
            action.Name = "one two three four five six seven eight nine ten eleven twelve thirteen fourteen fifteen";
            action.CreateLinesForGraphics();
            Assert.Equal(new[] { "one two three four five", "six seven eight nine ten", "eleven twelve thirteen" }, new[] { action.Line1, action.Line2, action.Line3 });
        }
    }
}
