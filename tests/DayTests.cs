using Xunit;
using static Tests.Play;

namespace Tests
{
    public class DayTests
    {
        [Fact]
        public void ServingTheWishedPotionPaysAndTheDaySavesIt()
        {
            using var game = new Game(Seen);
            game.Do(Enter(1));
            game.Do("seconds 15");
            game.Do(Potion(WishedPlant(game)));
            game.Do(Use("Potion(Clone)"));
            game.Do("key E", "touch Potion(Clone) NPC0");
            Assert.Equal("Amount text=\"+10\"", game.Line("NPC0/MoneyPopup", "Amount"));
            game.Do("seconds 200");
            Assert.Equal("Money text=\"10\"", game.Line("ResultsScreen/DefaultResults", "Money"));
            game.Do("click OkButton", "seconds 3");
            Assert.Equal("MoneyText text=\"10\"", game.Line("Lobby", "MoneyText"));
            Assert.Equal("1", game.Saved()["PLAYER_SOLD_POTIONS_TOTAL"]);
        }
    }
}
