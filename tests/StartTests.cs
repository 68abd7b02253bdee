/*
 * Starts the game once and checks the main screen: a positive player id, ten business rows, and
 * only the first row's business panel active. Each other row shows a localized unopened name and a
 * non-empty cost.
 */
using Common.Base;
using Common.Project;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        const string kRows = "MainCanvas/BusinessContainer/BusinessControl(Clone)";

        [Fact]
        public void StartLogsInAndShowsTenBusinessesWithTheFirstOpen()
        {
            StartGame();

            Assert.True(PlayerModel.GetInstance().id > 0);
            Transform rows = Find("MainCanvas/BusinessContainer").transform;
            Assert.Equal(10, rows.childCount);
            Assert.True(rows.GetChild(0).Find("TBusinessPanel").gameObject.activeSelf);
            for (int i = 1; i < 10; i++)
            {
                Transform row = rows.GetChild(i);
                Assert.False(row.Find("TBusinessPanel").gameObject.activeSelf);
                // Row index i maps to key i + 1, so row 1 must read business_2 and row 9
                // business_10.
                Assert.Equal(Singleton<LocalizationManager>.GetInstance().GetString("business_" + (i + 1)),
                    row.Find("TBusinessOpenPanel/TUnopenBusinessName").GetComponent<UnityEngine.UI.Text>().text);
                Assert.NotEqual("", row.Find("TBusinessOpenPanel/TunopenBusinessCost").GetComponent<UnityEngine.UI.Text>().text);
            }
        }
    }
}
