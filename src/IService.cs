/*
 * Marker for every object that ApplicationManager keeps in its service locator.
 */
public interface IService
{
}
