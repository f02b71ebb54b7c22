/// <summary>
/// Declares an empty class that has no fields, methods or state.
/// </summary>
public class equipLogic {
   
}
