/// <summary>
/// The bull cart's tyres: they spin as the harvester's do.
/// </summary>
public class cartTyreRotate : tyrerotate2 {
}
