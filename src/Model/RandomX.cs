using System;
using System.Collections.Generic;

namespace ETModel
{
    public class RandomX
    {
        public static readonly RandomX I = new RandomX();

        /// <summary>
        /// A number in [0, max).
        /// </summary>
        public int Next(int max)
        {
            return Random.Shared.Next(max);
        }

        /// <summary>
        /// count weighted draws with replacement, giving index → times drawn. A weight of 0 is never
        /// drawn, and all 0 gives an empty result.
        /// </summary>
        public Dictionary<int, int> SelectMulti(List<int> weights, int count)
        {
            var results = new Dictionary<int, int>();
            long total = 0;
            foreach (int weight in weights)
            {
                total += weight;
            }
            if (total == 0)
            {
                return results;
            }
            for (int i = 0; i < count; i++)
            {
                long point = Random.Shared.NextInt64(total);
                int index = 0;
                while (point >= weights[index])
                {
                    point -= weights[index];
                    index++;
                }
                results[index] = results.GetValueOrDefault(index) + 1;
            }
            return results;
        }
    }
}
