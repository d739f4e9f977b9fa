-- The first version of the save: StartMenu.CheckAddSaveDataInfo adds what later versions added.
CREATE TABLE Account (coin INTEGER, rmb INTEGER, weapon TEXT, role INTEGER, dailymission TEXT, logintime TEXT, dailyreward INTEGER, vip INTEGER, takerewardtime TEXT, heart INTEGER, lastheartusetime TEXT, infinitecount INTEGER, infinitecount2p INTEGER, pvpnetcount INTEGER, accountversion INTEGER, leadfoolishid INTEGER, nickname TEXT, spriteName TEXT, unlockweapon TEXT, shiplevel TEXT, lastfreerandomtime TEXT, randomrewardlistid TEXT);
CREATE TABLE weaponBag (id INTEGER PRIMARY KEY, level INTEGER, bulletNumber INTEGER);
CREATE TABLE itemBag (id INTEGER PRIMARY KEY, count INTEGER);
CREATE TABLE roleBag (id INTEGER PRIMARY KEY, level INTEGER);
CREATE TABLE levelData (id INTEGER PRIMARY KEY, score INTEGER, stars INTEGER);
CREATE TABLE challengeData (id INTEGER PRIMARY KEY, score INTEGER);

-- The new player: role 1 and the ray gun (weapon 2, unlimited) equipped, day 1 of the daily rewards,
-- the random rewards of the first version in shuffled order.
INSERT INTO Account (coin, rmb, weapon, role, dailyreward, vip, heart, infinitecount, infinitecount2p, pvpnetcount, accountversion, leadfoolishid, nickname, randomrewardlistid)
VALUES (0, 0, '2,0,0', 1, 1, 0, 0, 0, 0, 0, 1, 0, '玩家', '2,4,1,3');
INSERT INTO weaponBag (id, level, bulletNumber) VALUES (2, 1, 9999);
INSERT INTO roleBag (id, level) VALUES (1, 1);
