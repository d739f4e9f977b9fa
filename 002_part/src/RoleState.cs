public enum RoleState
{
}
