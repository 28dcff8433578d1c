/// <summary>
/// The brontosaurus's Movement, on the root above its hit zones.
/// </summary>
public class BrontoScript : Movement {
}
