/*
 * Returns an ordering of 0 to count-1 by swapping each position with a random one. It then
 * destroys itself after 0.2 s, so the components callers add on each call do not pile up.
 */
using UnityEngine;
 
public class RandomCreate : MonoBehaviour {
 
    public int[] CreateRandomValue(int count)
    {
        int[] intArr = new int[count];

        for (int i = 0; i < intArr.Length; ++i)
        {
            intArr[i] = i;
        }

        for (int i = 0; i < intArr.Length; ++i)
        {
            int rand = Random.Range(0, count);

            int temp = intArr[i];
            intArr[i] = intArr[rand];
            intArr[rand] = temp;
        }
		
		Destroy (this, 0.2f);
        return intArr;
    }
}
