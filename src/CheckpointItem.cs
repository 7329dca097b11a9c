using UnityEngine;

/// <summary>
/// The lamp of a checkpoint cell, showing the row number and lit once the checkpoint is reached.
/// </summary>
public class CheckpointItem : InnerItem
{
	public GameObject lightOn;
	public SpriteText rowLabel;

	public override void init(ItemedBackedCell cl)
	{
		base.init(cl);
		lightOn.SetActive(false);
	}

	public void setOn()
	{
		lightOn.SetActive(true);
	}

	public void setRowNumber(int n)
	{
		rowLabel.Text = n.ToString();
	}
}
