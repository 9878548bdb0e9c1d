using UnityEngine;

// The shine on a jewel under the mouse (Jewel.Hover switches it on): a one-shot shine like the board's Blick.
public class HoverBlick : Blick
{
}
