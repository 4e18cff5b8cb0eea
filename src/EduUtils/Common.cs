/*
 * ArrayUtils shuffles an array and remembers the permutation in lastOrder, so a later
 * randomizeSameOrder can move a second array the same way; EDUCam publishes the last instance to
 * wake and reads the mouse position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        // the permutation of the last randomize, for randomizeSameOrder
        private static int[] lastOrder = new int[0];

        public static void randomize<T>(ref T[] array)
        {
            lastOrder = new int[array.Length];
            for (int i = 0; i < lastOrder.Length; i++)
            {
                lastOrder[i] = i;
            }
            // Fisher–Yates: slot i swaps with a random j in 0..i (Range's int upper bound is
            // exclusive), so each order is equally likely.
            for (int i = lastOrder.Length - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                int swap = lastOrder[i];
                lastOrder[i] = lastOrder[j];
                lastOrder[j] = swap;
            }
            randomizeSameOrder(ref array);
        }

        /// <summary>
        /// Needs an array as long as the last shuffled one: with lastOrder [2, 0, 1], [a, b, c]
        /// becomes [c, a, b].
        /// </summary>
        public static void randomizeSameOrder<T>(ref T[] array)
        {
            // The clone keeps reads from seeing slots already overwritten.
            T[] source = (T[])array.Clone();
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = source[lastOrder[i]];
            }
        }

        public static void randomizeList<T>(ref List<T> list)
        {
            T[] array = list.ToArray();
            randomize(ref array);
            list.Clear();
            list.AddRange(array);
        }

        public static string ArrayToString<T>(T[] array)
        {
            return "[" + string.Join(", ", array) + "]";
        }

        public static void printList<T>(List<T> list)
        {
            Debug.Log("[" + string.Join(", ", list) + "]");
        }
    }

    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }

        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
