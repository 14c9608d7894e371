/// <summary>
/// What fills a board cell on one layer; empty is the default of new arrays, and a corner marks
/// where a strip changes layer.
/// </summary>
public enum Cell
{
    empty, red, blue, yellow, green, gray, corner
}
