/*
 * Keeps one static int-to-int table shared by all instances, filled when the singleton's Start
 * runs and read through SkeletonKey; until Start runs the table is empty.
 */
using System.Collections.Generic;

public class BVHSkeleton : Client.Utils.MonoSingleton<BVHSkeleton>
{
    private static Dictionary<int, int> skeletonKey = new Dictionary<int, int>();


    private void Start()
    {
        // The values cover 0-21 once each: keys 0-6 and 21 keep their number, key 7 gives 20 and
        // key 12 gives 7. A second Start would throw, because Dictionary.Add rejects keys already
        // present.
        skeletonKey.Add(0, 0);
        skeletonKey.Add(1, 1);
        skeletonKey.Add(2, 2);
        skeletonKey.Add(3, 3);
        skeletonKey.Add(4, 4);
        skeletonKey.Add(5, 5);
        skeletonKey.Add(6, 6);
        skeletonKey.Add(7, 20);
        skeletonKey.Add(8, 19);
        skeletonKey.Add(9, 18);
        skeletonKey.Add(10, 17);
        skeletonKey.Add(11, 16);
        skeletonKey.Add(12, 7);
        skeletonKey.Add(13, 11);
        skeletonKey.Add(14, 15);
        skeletonKey.Add(15, 8);
        skeletonKey.Add(16, 9);
        skeletonKey.Add(17, 10);
        skeletonKey.Add(18, 12);
        skeletonKey.Add(19, 13);
        skeletonKey.Add(20, 14);
        skeletonKey.Add(21, 21);
    }

    public static Dictionary<int, int> SkeletonKey
    {
        get { return BVHSkeleton.skeletonKey; }
    }
}
