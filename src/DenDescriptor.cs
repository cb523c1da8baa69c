/// <summary>
/// Empty subclass of Den; it adds nothing.
/// </summary>
[System.Serializable]
public class DenDescriptor : Den {
//Descendant class from Den

}
