/*
 * Payload types for Ranking's callbacks: either an error string or a list of RankingData rows,
 * each with rank, score, name, date and host. Result holds one parsed result code.
 */
using System;
using System.Collections.Generic;

namespace GameHelper
{
    public class RankingErrorEventArgs : EventArgs
    {
        public string Error;

        public RankingErrorEventArgs()
            : base()
        {

        }
    }

    public class RankingReceiveEventArgs : EventArgs
    {
        public List<RankingData> data;
        public RankingReceiveEventArgs()
        {
        }
    }

    public class RankingData
    {
        int rank;
        string score;
        string name;

        public string date;
        public string host;

        public RankingData()
        {
        }

        public int Rank
        {
            set { rank = value; }
            get { return rank; }
        }

        /// <summary>
        /// Holds the text already formatted by Ranking, such as "1,234,567", not a number.
        /// </summary>
        public string Score
        {
            set { score = value; }
            get { return score; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }
    }

    public class Result
    {
        public string resultcode;
    }

}
