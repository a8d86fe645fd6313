/*
 * Contract for game items carrying a readable and writable name.
 */
using UnityEngine;

public interface ISubGameItem
{
	string Name
	{ get; set; }
}
