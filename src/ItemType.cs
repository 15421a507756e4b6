/// <summary>
/// Two item categories, Vintage (0) and Tech (1), marked with the Serializable attribute.
/// </summary>
[System.Serializable]
public enum ItemType
{
    Vintage,
    Tech
}
