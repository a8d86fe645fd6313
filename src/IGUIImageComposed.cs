/*
 * GUI image element that other gadgets can be composed on.
 */
public interface IGUIImageComposed : IGUIImage
{
}
