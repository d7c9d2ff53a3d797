using System;

namespace Serializer
{
    [Serializable]
    public class PlayerProfile
    {
        /// <summary>
        /// Counters start at zero in a new profile and are plain ints, so they wrap negative past
        /// int.MaxValue.
        /// </summary>
        public int sessionCount; // número de sessões do player
        
        public int missionWaitTimeSkipCount; //quantas vezes o player pulo o tempo entre as missões
        public int missionSkipCount; //quantas missões o player pulou
        public int iapPurchaseCount; //quantas compras o player já fez
        public int saleIapPurchaseCount; //quantas compras em promoção o player fez
        public int everyplayWatchCount; //quantas vezes o player assitiu os vídeos da Everyplay
        public int adsWatched; //quantos anúncios o player assitiu
        
        /// <summary>
        /// The four mode counters and the random and select counters are kept apart, so one game
        /// can be counted in both groups.
        /// </summary>
        public int classicGamesPlayed; //quantos jogos classicos o player jogou
        public int missionGamesPlayed; //quantos jogos de missão o player jogou
        public int kothGamesPlayed; //quantos jogos king of takeover o player jogou
        public int twoPlayerGamesPlayed; //quantos jogos locais o player jogou
        public int gamesPlayedInRandomMode; //quantos jogos o player jogou no modo random
        public int gamesPlayedInSelectMode; //quantos jogos o player jogou no modo de seleção de mapas

        public int casinoPlayed; //quantas vezes o player abriu o casino
        public int moneySpentInCasino; //quanto o player gastou no casino
        
        /// <summary>
        /// Stored as float, so summed money can gather rounding error over many purchases.
        /// </summary>
        public float iapMoneySpent; //quanto o player já gastou em compras in-app
        /// <summary>
        /// A stored mean, not a sum; updating it needs sessionCount as the weight for the new
        /// session.
        /// </summary>
        public float averageSessionLength; //quanto tempo a sessão do player dura em media
        public float averagePlayingTimeLength; //quanto o player joga em média por sessão
    }
}
