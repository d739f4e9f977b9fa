// Numbered from 1: a monster left at the default 0 is an ordinary one, none of the kinds the skills treat apart.
public enum MonsterName
{
	monster_wolf05 = 1,
	monster_door01,
	boss_death,
}
