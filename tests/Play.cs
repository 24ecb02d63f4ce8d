using System.Collections.Generic;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// What a player does, as the start's commands.
    /// </summary>
    public static class Play
    {
        /// <summary>
        /// Save entries of a player who has closed the first tutorials already.
        /// </summary>
        public static readonly string[] Seen = { "TUTORIAL_0=1", "TUTORIAL_1=1", "TUTORIAL_2=1", "TUTORIAL_3=1" };

        public static string[] With(params string[] save)
        {
            return Seen.Concat(save).ToArray();
        }

        /// <summary>
        /// From the title through the stage select into a stage.
        /// </summary>
        public static string[] Enter(int stage)
        {
            return new[] { "click TitleScreen/StartButton", "click Lobby/StagesButton", "click Stage" + stage + "/Button", "frames 3" };
        }

        /// <summary>
        /// Player 1 faces the target and presses its action key.
        /// </summary>
        public static string[] Use(string target)
        {
            return new[] { "touch Player/TriggerDown " + target, "key E" };
        }

        /// <summary>
        /// Player 1 turns away from the target and puts down what it holds.
        /// </summary>
        public static string[] PutDown(string target)
        {
            return new[] { "untouch Player/TriggerDown " + target, "key E" };
        }

        /// <summary>
        /// Water from the well carried in the bucket to a station, the bucket put down after.
        /// </summary>
        public static string[] Water(string station)
        {
            return Join(Use("Bucket"), Use("Well"), Use(station), PutDown(station));
        }

        /// <summary>
        /// A herb from the plant: grown, then picked up.
        /// </summary>
        public static string[] Herb(string plant)
        {
            return Join(Water(plant), new[] { "seconds 11" }, Use("Herb(Clone)"));
        }

        /// <summary>
        /// A small potion of the plant's colour, left on the flask holder after the brew's wait.
        /// </summary>
        public static string[] Potion(string plant, string wait = "seconds 11")
        {
            return Join(Herb(plant), Use("Mortar"), new[] { "touch Herb(Clone) Mortar", "seconds 11" }, Use("Dust(Clone)"), Use("DustTank"),
                Water("WaterTank"), Use("FlaskBox"), Use("FlaskHolder"), new[] { wait });
        }

        public static string[] Join(params string[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// The plant whose colour the waiting customer wishes.
        /// </summary>
        public static string WishedPlant(Game game)
        {
            string wish = game.Line("NPC0/WishBubble", "SmallFlask");
            return wish.Contains("#FF0000") ? "PlantRed" : wish.Contains("#0000FF") ? "PlantBlue" : "PlantYellow";
        }
    }
}
