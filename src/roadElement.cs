/// <summary>
/// One cell of the road grid that newLevelHandler.generateTerrain lays beside the tiles.
/// </summary>
public class roadElement {
}
