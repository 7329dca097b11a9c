/*
 * Base for components that apply a gameplay effect when a cell's content is consumed.
 */
using System;
using UnityEngine;

public abstract class FunctionalConsumer : MonoBehaviour, Consumable
{
	public abstract void consume (Player pl, Environment env, CellDirection dir);
}
