/*
 * GUI element that only groups other gadgets.
 */
public interface IGUIContainer : IGUIGadget
{
}
