using WPFElvoNix.RaldeLor;
using Xunit;

namespace WPFElvoNix.Tests
{
    public class SmokeTests : ServerTest
    {
        [Fact]
        public void LogsIn()
        {
            LogInAndSelect(10, 1001);
            Assert.Equal(1001, NDBManager.GetInstance().DataManager.SelectedAppSite.PrimaryKey);
        }
    }
}
