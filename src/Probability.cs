/*
 * Picks a choice with odds set by weights: weights {1, 3} return choice 0 on a roll of 0 and
 * choice 1 on 1 to 3.
 */
using UnityEngine;

public class Probability
{
    public static T GetWeightedChoice<T>(T[] choices, int[] weights)
    {
        int total = 0;
        for(int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
        }

        int proba = Random.Range(0, total);
        total = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
            if (proba < total)
            {
                return choices[i];
            }
        }

        return choices[0];
    }
}
