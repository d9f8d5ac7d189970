using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Evvofen.GUI.Tools.Tests
{
    public class SlotsAndMessagesTests
    {
        private sealed class Take : ISlottable<int>
        {
            public Take(int id) { ID = id; }
            public int ID { get; }
            public string DisplayString => "Take " + ID;
        }

        [Fact]
        public void IdentifierListFollowsTheFilledSlots()
        {
            var takes = new List<Take> { new Take(1), new Take(2), new Take(3) };
            var ids = new ObservableCollection<int> { 2 };
            var slots = new SlotCollection<Take, int>(takes, ids) { RemoveCleared = true };

            var empty = new SlotWrapper<Take, int>(takes);
            slots.AddSlot(empty, autoAddIfLast: true);
            empty.SelectedItem = takes[2];

            Assert.Equal(new[] { 2, 3 }, ids);
            Assert.Equal(3, slots.Slots.Count);
            Assert.Null(slots.TypedSlots.Last().SelectedItem);

            slots.TypedSlots.First().SelectedItem = null;

            Assert.Equal(new[] { 3 }, ids);
            Assert.Equal(2, slots.Slots.Count);
            Assert.Equal(new[] { takes[2], null }, slots.ToArray());
        }

        [Fact]
        public void DeletionIsConfirmedByTheScreenThatAnswersTheRequest()
        {
            var screen = new object();
            string asked = null;
            Messenger.Default.Register<Messages.UserVerificationRequest>(screen, r => { asked = r.Text; r.Answer.SetResult(false); });
            try
            {
                var answer = Messages.UserVerifyDeletion("Zone 4");

                Assert.Equal("Are you sure you wish to delete: Zone 4?", asked);
                Assert.True(answer.IsCompleted);
                Assert.False(answer.Result);
            }
            finally
            {
                Messenger.Default.Unregister(screen);
            }
        }

        private sealed class Holder
        {
            [ValidateObject]
            public object Proxy { get; set; }
        }

        [Fact]
        public void EmptySlotShowsNothingAndUnknownIdentifierIsNamed()
        {
            var takes = new List<Take> { new Take(1) };

            Assert.Equal(string.Empty, new SlotWrapper<Take, int>(takes).ItemDisplayString);
            Assert.Equal("Unknown (7)", new SlotWrapper<Take, int>(takes) { ItemID = 7 }.ItemDisplayString);
        }

        [Fact]
        public void ValidateObjectPassesAMissingValue()
        {
            var holder = new Holder();
            var results = new List<ValidationResult>();

            Assert.True(Validator.TryValidateObject(holder, new ValidationContext(holder, null, null), results, true));
            Assert.Empty(results);
        }
    }
}
