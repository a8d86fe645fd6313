/*
 * GUI text element built of one object per character, with named place holders.
 */
public interface IGUITextComposed : IGUIText
{
}
