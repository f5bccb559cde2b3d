using System;
using Xunit;

namespace JwPlanner.Tests
{
    public class CalendarTests
    {
        // J01, J03: the app starts on this week with today marked.
        [Fact]
        public void StartShowsThisWeek()
        {
            string[] screens = new Phone().Run("screen");
            Assert.Contains("#day \"" + DateTime.Today.Day + "\"", screens[1]);
        }
    }
}
