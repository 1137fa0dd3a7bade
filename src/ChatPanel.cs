/*
 * Declares ChatPanel as a BasePanel subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using static ToolsConfig.Tools;

public class ChatPanel :BasePanel
{
}
