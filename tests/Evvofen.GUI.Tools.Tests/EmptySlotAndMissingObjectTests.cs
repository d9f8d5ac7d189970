using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using Xunit;

namespace Evvofen.GUI.Tools.Tests
{
    public class EmptySlotAndMissingObjectTests
    {
        private sealed class Take : ISlottable<int>
        {
            public Take(int id) { ID = id; }
            public int ID { get; }
            public string DisplayString => "Take " + ID;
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
