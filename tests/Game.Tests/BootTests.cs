using UnityEngine;
using Xunit;

namespace GameTests
{
    public class BootTests
    {
        [Fact]
        public void TheGameBootsThroughSplashAndUpdateResAndRunsMainLua()
        {
            GameBoot.Start();
            Assert.Equal("table", GameBoot.Lua("return type(MsgRouter)"));
            Assert.False(UIManager.Instance.IsUIShow("UpdateResUI"));
            GameBoot.Quit();
        }
    }
}
