/*
 * Exercises foundation pieces the application builds on, each on its own and without showing a
 * window: XML serialization with its result codes, the select dialog's interaction request, Prism
 * event publishing, and an undo-aware observable collection. The dialog test answers the static
 * request from a handler, acting as the dialog view would, and removes that handler afterwards.
 */
using System.IO;
using Common.DialogWindow.ViewModels;
using Common.FileIO;
using EventAggregator;
using Infragistics.Undo;
using Prism.Interactivity.InteractionRequest;
using Xunit;

namespace AssistSELProgram.Tests.Foundation
{
    public class FoundationTests
    {
        public class Sample { public string Name { get; set; } public int No { get; set; } }

        [Fact]
        public void SerializeXML_round_trips_and_reports_failures()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var path = Path.Combine(dir, "a.xml");
            SerializeXML.WriteXML(new Sample { Name = "prog", No = 3 }, path, out var w);
            var read = SerializeXML.ReadXML<Sample>(path, out var r);
            // One tuple compares both result codes and both properties read back, so a failure
            // shows all four values together.
            Assert.Equal((XMLOperationResult.Success, XMLOperationResult.Success, "prog", 3), (w, r, read.Name, read.No));

            Assert.Null(SerializeXML.ReadXML<Sample>(Path.Combine(dir, "none.xml"), out r));
            Assert.Equal(XMLOperationResult.FileNotFound, r);
            // The file now exists but holds truncated XML, so the expected result is
            // FileFormatInvalid rather than FileNotFound, and ReadXML returns null.
            File.WriteAllText(path, "<Sample><Name>broken");
            Assert.Null(SerializeXML.ReadXML<Sample>(path, out r));
            Assert.Equal(XMLOperationResult.FileFormatInvalid, r);
        }

        // ShowDialogWindow returns CANCEL at once without a WPF Application (none runs here), so the test does its
        // raise with the dialog view model, and answers as the dialog view does: set Notification, press a button.
        [Fact]
        public void Dialog_request_returns_the_button_the_answering_side_chose()
        {
            // e.Callback() runs the continuation passed to Raise; without it ret would keep CANCEL
            // and the final assertion would fail.
            void Answer(object s, InteractionRequestedEventArgs e)
            {
                var vm = (DialogWindowViewModel)e.Context.Content;
                vm.Notification = e.Context;
                vm.NoCommand.Execute(null);
                e.Callback();
            }
            // The request is static, so the handler is removed in finally; otherwise it would
            // answer dialogs raised by later tests.
            DialogWindowBaseViewModel.ShowSelectDialogWindowRequest.Raised += Answer;
            try
            {
                var ret = ReturnConfirmation.CANCEL;
                using (var vm = new DialogWindowViewModel(MessageType.Question, DefaultFocus.NoButton, "WarningTitle", "WarnFileOverWrite", "YesButton", "NoButton", "CancelButton"))
                {
                    DialogWindowBaseViewModel.ShowSelectDialogWindowRequest.Raise(new DialogWindowConfirmation { Content = vm }, n => ret = n.EnumConfirmation);
                    // The constructor takes resource keys, and the assertions expect the texts
                    // resolved to Yes and No, with focus on the No button because
                    // DefaultFocus.NoButton was passed.
                    Assert.Equal(("Yes", "No", true), (vm.OKYesContent, vm.NoContent, vm.NoButtonFocus));
                }
                Assert.Equal(ReturnConfirmation.No, ret);
            }
            finally
            {
                DialogWindowBaseViewModel.ShowSelectDialogWindowRequest.Raised -= Answer;
            }
        }

        [Fact]
        public void Published_event_value_reaches_subscriber()
        {
            var ea = new Prism.Events.EventAggregator();
            SelectItemIndexValue got = null;
            ea.GetEvent<SelectItemChangedEvent>().Subscribe(v => got = v, Prism.Events.ThreadOption.UIThread);
            var sent = new SelectItemIndexValue(2);
            ea.GetEvent<SelectItemChangedEvent>().Publish(sent);
            // Assert.Same requires the subscriber to get the very instance that was published.
            Assert.Same(sent, got);
        }

        [Fact]
        public void Undo_and_redo_a_transaction_of_collection_changes()
        {
            var undo = new UndoManager();
            var items = new ObservableCollectionExtendedWithUndo<string>(undo);
            // The transaction makes the two AddRange entries one undo step, while the later Add is
            // a step of its own. The first Undo removes "c", the second removes "a" and "b", and
            // the two Redo calls bring them back in the same order.
            var t = undo.StartTransaction("test", "two adds");
            items.AddRange(new[] { "a", "b" });
            t.Commit();
            items.Add("c");
            undo.Undo();
            undo.Undo();
            Assert.Empty(items);
            undo.Redo();
            Assert.Equal(new[] { "a", "b" }, items);
            undo.Redo();
            Assert.Equal(new[] { "a", "b", "c" }, items);
            // After both redos nothing is left to redo.
            Assert.False(undo.CanRedo);
        }
    }
}
