using System;
using System.Text;
using Xunit;

namespace Evvofen.ObvoRa.Resources.Tests
{
    public class TelephonePromptsTests
    {
        [Fact]
        public void PromptIsReturnedByNameAsAWaveFileOfItsRate()
        {
            var welcome8 = TelephonePrompts.Welcome_8Khz;
            var goodbye16 = TelephonePrompts.Goodbye_16Khz;

            Assert.Equal("RIFF", Encoding.ASCII.GetString(welcome8, 0, 4));
            Assert.Equal("WAVE", Encoding.ASCII.GetString(welcome8, 8, 4));
            Assert.Equal(8000, BitConverter.ToInt32(welcome8, 24));
            Assert.Equal(16000, BitConverter.ToInt32(goodbye16, 24));
        }
    }
}
