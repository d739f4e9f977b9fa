public enum MapType
{
}
