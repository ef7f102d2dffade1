using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DressDesigner;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class AccessoriesTests
    {
        readonly ITestOutputHelper o;
        public AccessoriesTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Explore()
        {
            Game.Start();
            Game.Run("call ScriptsHolder MenuMenager ShowMenu Canvas/SelectModels", "call ScriptsHolder ModelMenager ResetSelection", "frames 60", "tap 960 540",
                "call ScriptsHolder ScrollManagerD RefreshScroll Ribbons",
                "call Canvas/ScrollMenu/ScrollRect/Viewport/Content/ScrollItem(Clone) ScrollItemD OnScrollItemClick",
                "tap 960 540");
            o.WriteLine(string.Join(",", Player.Program.OpenMenus()));
            o.WriteLine(GlobalVariables.typeOfDressPart + " " + GlobalVariables.dress.lisOfAccessories.Count + " " + (GlobalVariables.currentAccessories?.refToModel?.name));
            o.WriteLine(Game.Log.Length > 3000 ? Game.Log.Substring(Game.Log.Length - 3000) : Game.Log);
        }
    }
}
