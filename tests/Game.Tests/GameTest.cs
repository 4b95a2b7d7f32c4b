using System;
using System.IO;
using System.Linq;
using FPSWeapons;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the game afresh as the start does, then drives it with the start's commands.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly StringWriter log = new StringWriter();
        protected string screen;

        protected GameTest()
        {
            Host.Reset();
            AdsManager.Instance.StorePays = false;
            Console.SetOut(log);
            screen = Program.Start();
        }

        /// <summary>
        /// Runs the commands in order and keeps the last screen.
        /// </summary>
        protected string Do(params string[] commands)
        {
            foreach (string command in commands) screen = Program.Execute(command);
            return screen;
        }

        protected static GameObject Obj(string name) => Object.FindObjectsOfType<GameObject>(true).First(g => g.name == name);

        protected static T Get<T>(string name) where T : class => Obj(name).GetComponent<T>();

        /// <summary>
        /// From the main menu: the missions screen, the mission's set and pop-up, then Play.
        /// </summary>
        protected void PlayMission(int no)
        {
            Do("MainMenuController OnMissionButtonClick", "wait 1.1", (no > 15 ? "MissionSetTwo" : "MissionSetOne") + " SetActive true",
                "Mission" + no + " OpenMission", "MissionSelection OnPlayButtonClick", "wait 0.1");
        }
    }
}
