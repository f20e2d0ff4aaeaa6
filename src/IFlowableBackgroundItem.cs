/*
 * Single-method contract: implementers provide flow, taking no arguments and returning nothing.
 */
using UnityEngine;

public interface IFlowableBackgroundItem
{
	void flow();
}
