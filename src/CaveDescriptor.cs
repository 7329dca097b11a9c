/*
 * Decides which cells of each row a cave segment claims. From row yind on, each row claims a
 * random run of minWidth to maxWidth cells at or right of referenceX. This repeats for repeat+1
 * rows, after which hasEnded reports true.
 */
using UnityEngine;

public class CaveDescriptor : MonoBehaviour 
{
	public int minWidth = 1;
	public int maxWidth = 2;
	public int repeat = 1;

	protected int generated;
	protected int yind;

	protected int prevInd;
	protected int toGen;

	protected int rows;

	protected int referenceX;

	public void startGenerate(int xi,int yi)
	{
		generated = 0;
		prevInd = -1;

		yind = yi;

		referenceX = xi;

		rows = 0;
	}

	public int getReferenceX()
	{
		return referenceX;
	}

	public bool checkGenerate(int xi,int yi)
	{
		if(yi < yind)
			return false;

		if(yi != prevInd)
		{
			// With min 1 and max 2, Random.value below 0.5 gives 1 and above gives 2.
			toGen = minWidth + (int)(Random.value * (maxWidth - minWidth + 1));
			generated = 0;
			prevInd = yi;
		}

		if(xi >= referenceX && yi - yind <= repeat && generated < toGen)
		{
			generated ++;

			if(generated >= toGen)
				rows ++;

			return generated <= toGen;
		}
		else
			return false;
	}

	public bool hasEnded()
	{
		return rows > repeat;
	}
}
