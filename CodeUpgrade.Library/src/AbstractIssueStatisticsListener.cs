/*
 * Counts logged issues per string key in dictionaries owned by subclasses and prints the totals to
 * the console. Each subclass chooses the key in Log and calls the static Report helper from its
 * own Report, so all logging should finish before reporting. LogError discards errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kentico.CodeUpgrade
{
    public abstract class AbstractIssueStatisticsListener : ISolutionUpgradeListener
    {
        public abstract void Log(IssueInstance instance);

        public void LogError(string message, Exception exception)
        {
            
        }

        public abstract void Report();

        protected static void Increment(Dictionary<string, int> stat, string key)
        {
            if (!stat.ContainsKey(key))
            {
                stat[key] = 1;
            }
            else
            {
                stat[key]++;
            }
        }

        protected static void Report(Dictionary<string, int> stat, string title, int topN = 0)
        {
            // An empty dictionary prints nothing, not even the title.
            if (stat.Count > 0)
            {
                Console.WriteLine(title);
                var counter = 0;

                foreach (var pair in stat.OrderByDescending(item => item.Value))
                {
                    // The count comes first, padded to seven characters, for example "     42:
                    // Key".
                    Console.WriteLine("{1}: {0}", pair.Key, pair.Value.ToString().PadLeft(7, ' '));
                    counter++;
                    // With topN 0 or less every entry prints; with topN 10 the loop stops after
                    // the tenth.
                    if (topN > 0 && counter >= topN)
                    {
                        break;
                    }
                }

                Console.WriteLine();
                Console.WriteLine();
            }
        }
    }
}
