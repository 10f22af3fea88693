/*
 * Binary search over an ascending int array that returns the lowest index holding the value, or -1
 * when it is absent or the array is empty.
 */
namespace Obnoza.FC.DS
{
    public sealed class ListDS
    {
        public static int BinarySearch(int[] arr, int value)
        {
            int head = 0;
            int tail = arr.Length - 1;
            int mid;
            int rtmin = int.MaxValue;
            while (head <= tail)
            {
                // The midpoint is taken as head plus half the gap, so head + tail is never summed.
                mid = head + (tail - head) / 2;
                if (value == arr[mid])
                {
                    if (mid < rtmin)
                    {
                        rtmin = mid;
                    }
                    // On a match, the search keeps going left for an earlier copy; for {1,2,2,2,3}
                    // and 2, it hits index 2, then index 1, and returns 1.
                    tail = mid - 1;
                }
                if (value > arr[mid])
                {
                    head = mid + 1;
                }
                if (value < arr[mid])
                {
                    tail = mid - 1;
                }
            }
            return rtmin == int.MaxValue ? -1 : rtmin;
        }
    }
}
