-- The config DB (dota_config.db) as the game server stand-in serves it. Tables and columns follow
-- the queries and readers of src/ (columns are read by position): role_create_config
-- (createRoleConfig.loadConfig), skill (skillsDB), effect (skillEffectDB), buff (skillBuffDB),
-- item_resources (playerResources), role (roleDataDB._init_roledata; column 8 is not read), quality_up_rule
-- (qualityUpRuleCfg.loadConfig).
-- Jobs: 1 fighter, 2 wizard, 3 shooter (job_ID).

CREATE TABLE role_create_config (role_job INTEGER PRIMARY KEY, fbx TEXT, wuqiFbx TEXT, name TEXT, detail1 TEXT, detail2 TEXT);
INSERT INTO role_create_config VALUES
 (1, 'Role_Fighter', 'Weapon_Sword', 'Fighter', 'Close combat, high health', 'Charges into the enemy line'),
 (2, 'Role_Wizard', 'Weapon_Staff', 'Wizard', 'Spells over an area', 'Strikes many foes at once'),
 (3, 'Role_Shooter', 'Weapon_Bow', 'Shooter', 'Attacks from afar', 'Fast and precise');

-- skill: icon "atlas,sprite", coldTime and spellLength "base,modify", effect ids "0" for none,
-- music "start,explode".
CREATE TABLE skill (id INTEGER PRIMARY KEY, name TEXT, icon TEXT, type INTEGER, aniParam TEXT, spType INTEGER,
 sttType INTEGER, coldTime TEXT, spellLength TEXT, sRange INTEGER, rangeParam TEXT, setType INTEGER, setParam TEXT,
 effect_begin TEXT, effect_end TEXT, classname TEXT, autoSpell INTEGER, sst INTEGER, spWay INTEGER, maxLevel INTEGER,
 buffClear TEXT, describe TEXT, ai_param TEXT, area_buff TEXT, music_cfg TEXT);
INSERT INTO skill VALUES
 (1101, 'Slash',       'Skill,skill_1101', 1, 'attack01', 0, 1, '6,0',  '0.5,0', 0, '2',   0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Hits the foe in front.', '0', '0', 'slash,hit'),
 (1102, 'Charge',      'Skill,skill_1102', 1, 'skill01',  0, 1, '12,0', '0.8,0', 0, '6',   0, '1', '1',   '0', 'xdSkillCharge', 1, 0, 0, 60, '0', 'Rushes at the foe.', '0', '0', 'charge,hit'),
 (1103, 'War Cry',     'Skill,skill_1103', 2, 'skill02',  0, 0, '20,0', '1,0',   1, '5',   0, '1', '2',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Raises the attack of the team.', '0', '0', 'cry,0'),
 (1104, 'Whirlwind',   'Skill,skill_1104', 1, 'skill03',  0, 1, '25,0', '1.5,0', 1, '3',   0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Hits all foes around.', '0', '0', 'whirl,hit'),
 (1201, 'Fire Bolt',   'Skill,skill_1201', 1, 'attack01', 1, 1, '5,0',  '0.6,0', 0, '8',   0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'A bolt of fire.', '0', '0', 'fire,hit'),
 (1202, 'Frost Field', 'Skill,skill_1202', 1, 'skill01',  1, 1, '15,0', '1,0',   2, '8,4', 0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Cold slows the foes in an area.', '0', '0', 'frost,hit'),
 (1203, 'Arcane Shield','Skill,skill_1203',2, 'skill02',  1, 0, '20,0', '1,0',   0, '0',   0, '1', '2',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Shields the caster.', '0', '0', 'shield,0'),
 (1204, 'Meteor',      'Skill,skill_1204', 1, 'skill03',  1, 1, '30,0', '2,0',   2, '8,5', 0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'A rock falls from the sky.', '0', '0', 'meteor,hit'),
 (1301, 'Quick Shot',  'Skill,skill_1301', 1, 'attack01', 0, 1, '4,0',  '0.4,0', 0, '10',  0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'A fast arrow.', '0', '0', 'shot,hit'),
 (1302, 'Volley',      'Skill,skill_1302', 1, 'skill01',  0, 1, '14,0', '1,0',   2, '10,4',0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Arrows rain on an area.', '0', '0', 'volley,hit'),
 (1303, 'Eagle Eye',   'Skill,skill_1303', 2, 'skill02',  0, 0, '20,0', '1,0',   0, '0',   0, '1', '2',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'Raises the hit rate.', '0', '0', 'eye,0'),
 (1304, 'Piercing Shot','Skill,skill_1304',1, 'skill03',  0, 1, '22,0', '1.2,0', 0, '12',  0, '1', '1',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'An arrow through a line of foes.', '0', '0', 'pierce,hit'),
 (1501, 'Lion Heart',  'Skill,skill_1501', 2, 'skill02',  0, 0, '20,0', '1,0',   0, '0',   0, '1', '2',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'The crest of the lion: the team fights harder.', '0', '0', 'cry,0'),
 (1502, 'Eagle Eye',   'Skill,skill_1502', 2, 'skill02',  0, 0, '20,0', '1,0',   0, '0',   0, '1', '2',   '0', 'xdSkillBase', 1, 0, 0, 60, '0', 'The crest of the eagle: the team hits more often.', '0', '0', 'eye,0');

-- effect: sustainTime and spellModify "base,modify", lvlModify "base,quality,level", buff_zk "0" for none.
CREATE TABLE effect (id INTEGER PRIMARY KEY, name TEXT, effectTarget INTEGER, sf_Type INTEGER, effectType INTEGER,
 speEffect INTEGER, sustainTime TEXT, spellModfiy TEXT, lvlModfiy TEXT, buffID INTEGER, buff_zk TEXT, impact_type INTEGER,
 effId_Ex INTEGER);
INSERT INTO effect VALUES
 (1, 'Damage',     1, 0, 0, 0, '0,0', '100,10', '10,2,3', 0,   '0', 0, 0),
 (2, 'Attack up',  0, 0, 0, 0, '8,1', '0,0',    '0,0,0',  101, '0', 1, 0);

-- buff: three props of type (enuXdRoleProp, 0 none), paramType and value "base,quality,level";
-- restraint and control params "0" for none.
CREATE TABLE buff (id INTEGER PRIMARY KEY, name TEXT, effectNo TEXT, cType INTEGER, dotSpaceTime REAL,
 prop1_type INTEGER, prop1_param INTEGER, prop1_value TEXT, prop2_type INTEGER, prop2_param INTEGER, prop2_value TEXT,
 prop3_type INTEGER, prop3_param INTEGER, prop3_value TEXT, bType INTEGER, restraint TEXT, buff_zk INTEGER,
 control_param_str TEXT, control_param_float TEXT);
INSERT INTO buff VALUES
 (101, 'Attack up', '0', 0, 0, 11, 0, '10,2,1', 0, 0, '0,0,0', 0, 0, '0,0,0', 0, '0', 0, '0', '0'),
-- the revive's (xdBaseRoleLogic.rebornAction: the foes around the revived player stunned two seconds)
 (10000, 'Revive stun', '0', 3, 0, 0, 0, '0,0,0', 0, 0, '0,0,0', 0, 0, '0,0,0', 1, '0', 0, '0', '0');

-- item_resources: the type column holds the item category number as text; icon "atlas,sprite", quality,
-- price and describe as the bag shows them (itemDataDB.loadConfig); 1 to 4 are the balances goods are paid in
-- (coin, repute, merit, diamond: the mall's need_id and flashneed_id).
CREATE TABLE item_resources (id INTEGER PRIMARY KEY, type TEXT, name TEXT, icon TEXT, quality INTEGER, price INTEGER,
 describe TEXT);
INSERT INTO item_resources VALUES (1, '0', 'Coin', 'Item,res_coin', 1, 0, 'Coin.'),
 (2, '0', 'Repute', 'Item,res_repute', 1, 0, 'Repute.'),
 (3, '0', 'Merit', 'Item,res_merit', 1, 0, 'Merit.'),
 (4, '0', 'Diamond', 'Item,res_diamond', 1, 0, 'Diamonds.'),
 (8, '0', 'Union coin', 'Item,res_union_coin', 1, 0, 'Coin of the union''s shop.'),
 (10, '0', 'Union points', 'Item,res_union_score', 1, 0, 'Points to bid on the union boss''s spoils.'),
 (5000, '1', 'Iron ore', 'Item,res_5000', 1, 5, 'Ore for raising heroes.'),
 (5001, '1', 'Silver ore', 'Item,res_5001', 2, 10, 'Ore for raising heroes.'),
 (5005, '2', 'Scroll', 'Item,res_5005', 1, 5, 'A scroll of skills.');

-- role: four-value stats "base,quality add,level add,level base", two-value stats "base,add",
-- icon "atlas,sprite", music "attack,death"; real_id is the job, quality 1.
-- rat: 1 a blow lands at once, 2 it flies as an ammo (xdBattleSceneLeader.createRole: rpShootAttack = rat - 1).
CREATE TABLE role (id REAL PRIMARY KEY, name TEXT, normalAttack TEXT, magicAttack TEXT, phyDefense TEXT,
 magicDefense TEXT, life TEXT, lifeRec TEXT, unused TEXT, strength REAL, strengthAdd REAL, agile REAL, agileAdd REAL,
 wit REAL, witAdd REAL, stamina REAL, staminaAdd REAL, att_speed TEXT, move_speed TEXT, att_range TEXT,
 guardRange REAL, seeRange REAL, critProb TEXT, critValue TEXT, dodgeProb TEXT, phyDefense_strike TEXT,
 magicDefense_strike TEXT, shield REAL, CDReduce TEXT, quality INTEGER, exp REAL, attack_type INTEGER, rat INTEGER,
 hero_type INTEGER, fbxName TEXT, real_id INTEGER, icon TEXT, ai_level INTEGER, role_type INTEGER, realDefense REAL,
 upgrageCfg TEXT, hero_career INTEGER, music_cfg TEXT, health_recvpre TEXT, star INTEGER, race INTEGER,
 MagicShield REAL, describe TEXT, hujiao TEXT, BGdescribe TEXT, damage_reduction REAL, teancity TEXT);
INSERT INTO role VALUES
 (1, 'Fighter', '60,6,4,60', '10,1,1,10', '30,3,2,30', '20,2,1,20', '900,60,40,900', '5,1', '', 18, 2.5, 10, 1.2, 8, 0.8, 16, 2.2,
  '100,0', '300,0', '200,0', 800, 1200, '5,0', '150,0', '3,0', '0,0', '0,0', 0, '0,0', 1, 0, 0, 1, 0, 'Role_Fighter', 1,
  'Head,head_fighter', 1, 0, 0, '5000:1;5000:2;5000:3,5001:1', 1, 'fighter_attack,fighter_death', '0', 1, 1, 0, 'Close combat, high health', 'fighter', 'A soldier of the border.', 0, '0,0'),
 (2, 'Wizard', '30,3,2,30', '70,7,5,70', '15,2,1,15', '35,3,2,35', '650,45,30,650', '4,1', '', 8, 0.8, 10, 1.0, 20, 2.6, 12, 1.6,
  '90,0', '280,0', '800,0', 1000, 1400, '5,0', '150,0', '2,0', '0,0', '0,0', 0, '0,0', 1, 0, 1, 2, 0, 'Role_Wizard', 2,
  'Head,head_wizard', 1, 0, 0, '5000:1;5000:2;5000:3,5001:1', 2, 'wizard_attack,wizard_death', '0', 1, 1, 0, 'Spells over an area', 'wizard', 'A scholar of the tower.', 0, '0,0'),
 (3, 'Shooter', '55,5,4,55', '12,1,1,12', '20,2,1,20', '20,2,1,20', '700,50,32,700', '4,1', '', 10, 1.2, 20, 2.6, 8, 0.8, 12, 1.6,
  '110,0', '320,0', '1000,0', 1200, 1600, '8,0', '160,0', '5,0', '0,0', '0,0', 0, '0,0', 1, 0, 1, 2, 0, 'Role_Shooter', 3,
  'Head,head_shooter', 1, 0, 0, '5000:1;5000:2;5000:3,5001:1', 3, 'shooter_attack,shooter_death', '0', 1, 1, 0, 'Attacks from afar', 'shooter', 'A hunter of the forest.', 0, '0,0');

-- quality_up_rule (qualityUpRuleCfg.loadConfig): kind 1 role, 2 emblem; a role of quality cur_quality at stage
-- qua_lvl goes up to the next stage from level lvl_need for coin_need coin and the materials of its role row's
-- upgrageCfg ("item:count,..." per stage, ";" between stages); prop_per scales its stats in ten-thousandths. A crest's
-- part (kind 2, god_equip) goes up its stages for coin_need coin.
CREATE TABLE quality_up_rule (kind INTEGER, cur_quality INTEGER, qua_lvl INTEGER, lvl_need INTEGER, coin_need INTEGER,
 prop_per INTEGER, PRIMARY KEY (kind, cur_quality, qua_lvl));
INSERT INTO quality_up_rule VALUES
 (1, 1, 0, 1, 0, 10000), (1, 1, 1, 5, 1000, 10500), (1, 1, 2, 10, 2000, 11000), (1, 1, 3, 20, 5000, 12500),
 (2, 1, 0, 1, 200, 10000), (2, 1, 1, 1, 300, 10500), (2, 1, 2, 1, 0, 11000);

-- ---- The equipment (equipDB.loadConfig) ----
-- equip: pos equipDefine.equip_pos (1 weapon .. 6 shoes), quality 1 white, 2 green; fbxName the weapon's model;
-- icon "atlas,sprite"; stats "base,quality add,level add" (equipData.setQLvl), the two props of type enuXdRoleProp
-- (0 none, params "0"); str_q_up_item1..3 "item,count" ("0" none); quality_up_to_id the piece of the next quality,
-- 0 at the top. The white pieces are what a new player wears, at level 1 (Packs.Equip.cs).
CREATE TABLE equip (id INTEGER PRIMARY KEY, quality INTEGER, pos INTEGER, name TEXT, fbxName TEXT, icon TEXT,
 strStamina TEXT, strStrength TEXT, strAgile TEXT, strWit TEXT, prop_type1 INTEGER, str_prop1_param TEXT,
 prop_type2 INTEGER, str_prop2_param TEXT, str_q_up_item1 TEXT, str_q_up_item2 TEXT, str_q_up_item3 TEXT,
 quality_up_to_id INTEGER);
INSERT INTO equip VALUES
 (2001, 1, 1, 'Iron sword', 'Weapon_Sword', 'Equip,eq_weapon', '0,0,0', '10,2,3', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 2011),
 (2002, 1, 2, 'Iron armour', '', 'Equip,eq_clothes', '20,4,5', '0,0,0', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 2012),
 (2003, 1, 3, 'Iron helmet', '', 'Equip,eq_helmet', '10,2,3', '0,0,0', '0,0,0', '4,1,1', 0, '0', 0, '0', '0', '0', '0', 2013),
 (2004, 1, 4, 'Iron necklace', '', 'Equip,eq_necklace', '0,0,0', '0,0,0', '0,0,0', '8,2,2', 0, '0', 0, '0', '0', '0', '0', 2014),
 (2005, 1, 5, 'Iron ring', '', 'Equip,eq_ring', '0,0,0', '6,1,2', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 2015),
 (2006, 1, 6, 'Iron boots', '', 'Equip,eq_shoes', '0,0,0', '0,0,0', '8,2,2', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 2016),
 (2011, 2, 1, 'Fine sword', 'Weapon_Sword', 'Equip,eq_weapon', '0,0,0', '20,2,3', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 0),
 (2012, 2, 2, 'Fine armour', '', 'Equip,eq_clothes', '40,4,5', '0,0,0', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 0),
 (2013, 2, 3, 'Fine helmet', '', 'Equip,eq_helmet', '20,2,3', '0,0,0', '0,0,0', '8,1,1', 0, '0', 0, '0', '0', '0', '0', 0),
 (2014, 2, 4, 'Fine necklace', '', 'Equip,eq_necklace', '0,0,0', '0,0,0', '0,0,0', '16,2,2', 0, '0', 0, '0', '0', '0', '0', 0),
 (2015, 2, 5, 'Fine ring', '', 'Equip,eq_ring', '0,0,0', '12,1,2', '0,0,0', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 0),
 (2016, 2, 6, 'Fine boots', '', 'Equip,eq_shoes', '0,0,0', '0,0,0', '16,2,2', '0,0,0', 0, '0', 0, '0', '0', '0', '0', 0);
-- equipConfig: a level up costs the coin of the piece's level (equip_lvlup) x its slot's weight x its quality's
-- weight (equip_wight, six numbers each: slots 1 to 6, qualities 1 to 6), truncated, x the level
-- (equipBase.get_lvl_up_need); a quality up the materials of its slot and quality (equip_quality_need: five
-- "item,count", "0" for none; 1 is coin).
CREATE TABLE equip_wight (equip_wight_type TEXT, equip_wight_qua TEXT);
INSERT INTO equip_wight VALUES ('1.5,1.2,1,1,1,1', '1,1.5,2,2.5,3,3.5');
CREATE TABLE equip_lvlup (lvl INTEGER PRIMARY KEY, coin INTEGER);
INSERT INTO equip_lvlup VALUES (1, 40), (2, 60), (3, 80), (4, 100), (5, 120), (6, 140), (7, 160), (8, 180), (9, 200), (10, 220);
CREATE TABLE equip_quality_need (pos INTEGER, qua INTEGER, need1 TEXT, need2 TEXT, need3 TEXT, need4 TEXT, need5 TEXT);
INSERT INTO equip_quality_need VALUES
 (1, 1, '1,300', '0', '0', '0', '0'), (2, 1, '1,300', '0', '0', '0', '0'), (3, 1, '1,200', '0', '0', '0', '0'),
 (4, 1, '1,200', '0', '0', '0', '0'), (5, 1, '1,200', '0', '0', '0', '0'), (6, 1, '1,200', '0', '0', '0', '0'),
 (1, 2, '1,600', '0', '0', '0', '0'), (2, 2, '1,600', '0', '0', '0', '0'), (3, 2, '1,400', '0', '0', '0', '0'),
 (4, 2, '1,400', '0', '0', '0', '0'), (5, 2, '1,400', '0', '0', '0', '0'), (6, 2, '1,400', '0', '0', '0', '0');
-- heraldry (heraldryData, equipDB.dic_heraldrys): the crests of the heraldry screen; lvl_need the player's level it
-- opens at (-1 not open), skill_id its skill (skill), pos1..pos4 the real_id of its four parts, texiao the effect
-- shown on it in use.
CREATE TABLE heraldry (id INTEGER PRIMARY KEY, name TEXT, icon TEXT, describe TEXT, lvl_need INTEGER, skill_id INTEGER,
 pos1 INTEGER, pos2 INTEGER, pos3 INTEGER, pos4 INTEGER, texiao TEXT, txxiao_limian TEXT);
INSERT INTO heraldry VALUES
 (1, 'Lion crest', 'Emblem,hd_lion', 'Four parts of the lion.', 1, 1501, 101, 102, 103, 104, 'Fx_Emblem', 'Fx_EmblemIn'),
 (2, 'Eagle crest', 'Emblem,hd_eagle', 'Four parts of the eagle.', 20, 1502, 201, 202, 203, 204, 'Fx_Emblem', 'Fx_EmblemIn');
-- god_equip (godEquipData, equipDB.getGodEquipData): the crests' parts; real_id the part a crest's pos names, by
-- quality; lvlup_coin {"id","base","delta"} and lvlup_item a JSON list of them, proptype a JSON list of
-- {"id" enuXdRoleProp, "base", "delta" a quality stage}, sell_coin {"id","base","delta"}, quality_need a stage's
-- material ids "a,b" ("0" none) by ';'. A part's quality stages follow quality_up_rule's kind 2 rows.
CREATE TABLE god_equip (id INTEGER PRIMARY KEY, name TEXT, icon TEXT, quality INTEGER, describe TEXT, real_id INTEGER,
 lvl_limit INTEGER, lvlup_coin TEXT, lvlup_item TEXT, lvl_per REAL, proptype TEXT, sell_coin TEXT, quality_need TEXT);
INSERT INTO god_equip VALUES
 (1011, 'Lion claw', 'Emblem,hp_claw', 1, 'A part of the lion crest.', 101, 10, '{"id":1,"base":100,"delta":20}', '[]', 0.1,
  '[{"id":11,"base":10,"delta":3}]', '{"id":1,"base":50,"delta":10}', '0;0;0'),
 (1021, 'Lion mane', 'Emblem,hp_mane', 1, 'A part of the lion crest.', 102, 10, '{"id":1,"base":100,"delta":20}', '[]', 0.1,
  '[{"id":1,"base":50,"delta":10}]', '{"id":1,"base":50,"delta":10}', '0;0;0'),
 (1031, 'Lion eye', 'Emblem,hp_eye', 1, 'A part of the lion crest.', 103, 10, '{"id":1,"base":100,"delta":20}', '[]', 0.1,
  '[{"id":17,"base":5,"delta":2}]', '{"id":1,"base":50,"delta":10}', '0;0;0'),
 (1041, 'Lion tail', 'Emblem,hp_tail', 1, 'A part of the lion crest.', 104, 10, '{"id":1,"base":100,"delta":20}', '[]', 0.1,
  '[{"id":11,"base":10,"delta":3}]', '{"id":1,"base":50,"delta":10}', '0;0;0');
-- heraldry_quality_up (equipDB.QualityUpLv, by qua_lvl from 0): the chance, in ten-thousandths, that a part's quality
-- up at that stage goes straight to the next quality (lgUpHdMag.UpdateQualityLvl, the server's isqltUp).
CREATE TABLE heraldry_quality_up (qua_lvl INTEGER PRIMARY KEY, per INTEGER);
INSERT INTO heraldry_quality_up VALUES (0, 0), (1, 250), (2, 500);
-- ---- VIP and the top-up (VIP_pcfg.loadConfig, goodsDB.loadConfig) ----
-- vip: a tier (Vip_Msg.VipLevel, the Player init's vip_level) reached once NeedDiamond diamonds are topped up; the
-- day's coin and stamina buys (sta_times, coin_times: Packs.Shop.cs counts them), friend places, elite and arena
-- refills, sweeps and the big mall's refreshes (maxRefreshTime) it allows; description is its VIP page.
CREATE TABLE vip (Vip_Level INTEGER PRIMARY KEY, Title TEXT, NeedDiamond INTEGER, sta_times INTEGER, coin_times INTEGER,
 friend_amount INTEGER, refresh_epic INTEGER, refresh_JJC INTEGER, description TEXT, saodangcishu INTEGER, maxRefreshTime INTEGER);
INSERT INTO vip VALUES
 (0, 'VIP 0', 0, 5, 5, 20, 1, 1, 'Buy coin and stamina 5 times a day.', 0, 2),
 (1, 'VIP 1', 10, 7, 7, 20, 2, 2, 'Buy coin and stamina 7 times a day.', 5, 3),
 (2, 'VIP 2', 100, 9, 9, 20, 3, 3, 'Buy coin and stamina 9 times a day; sweeps.', 10, 4),
 (3, 'VIP 3', 300, 11, 11, 20, 4, 4, 'Buy coin and stamina 11 times a day.', 15, 5),
 (4, 'VIP 4', 500, 13, 13, 20, 5, 5, 'Buy coin and stamina 13 times a day.', 20, 6),
 (5, 'VIP 5', 1000, 15, 15, 20, 6, 6, 'Buy coin and stamina 15 times a day.', 25, 7),
 (6, 'VIP 6', 2000, 17, 17, 20, 7, 7, 'Buy coin and stamina 17 times a day.', 30, 8),
 (7, 'VIP 7', 3000, 19, 19, 20, 8, 8, 'Buy coin and stamina 19 times a day.', 35, 9),
 (8, 'VIP 8', 5000, 21, 21, 20, 9, 9, 'Buy coin and stamina 21 times a day.', 40, 10),
 (9, 'VIP 9', 7000, 23, 23, 20, 10, 10, 'Buy coin and stamina 23 times a day.', 45, 11),
 (10, 'VIP 10', 10000, 25, 25, 20, 11, 11, 'Buy coin and stamina 25 times a day.', 50, 12),
 (11, 'VIP 11', 15000, 27, 27, 20, 12, 12, 'Buy coin and stamina 27 times a day.', 55, 13),
 (12, 'VIP 12', 20000, 29, 29, 20, 13, 13, 'Buy coin and stamina 29 times a day.', 60, 14),
 (13, 'VIP 13', 40000, 31, 31, 20, 14, 14, 'Buy coin and stamina 31 times a day.', 65, 15),
 (14, 'VIP 14', 80000, 33, 33, 20, 15, 15, 'Buy coin and stamina 33 times a day.', 70, 16),
 (15, 'VIP 15', 150000, 35, 35, 20, 16, 16, 'Buy coin and stamina 35 times a day.', 75, 17);
-- vip_price: the diamonds the n-th buy of the day (NowTime n, 0 to 15) costs, and the coin a coin buy gives, as the
-- buy config (config 7) steps them: stamina, coin, skill points, elite refill, revive, arena refresh, big mall refresh.
CREATE TABLE vip_price (NowTime INTEGER PRIMARY KEY, sta_price INTEGER, coin_price INTEGER, coin_amount INTEGER,
 skill_price INTEGER, epic_price INTEGER, revice_price INTEGER, jjcRefresh_price INTEGER, shop_price INTEGER);
INSERT INTO vip_price WITH RECURSIVE n(x) AS (SELECT 0 UNION ALL SELECT x + 1 FROM n WHERE x < 15)
 SELECT x, 20 + 10 * x, 10 + 5 * x, 1000 + 100 * x, 10 + 10 * min(x, 10), 20 + 10 * min(x, 5), 20 + 10 * min(x, 5),
 10 + 5 * min(x, 3), 10 * (x + 1) FROM n;
-- rmb_goods: the top-up page's goods, paid through the pay SDK (goods_no names the order): ziyuanshu diamonds for
-- renmingbi, closeItem 1 hides one, dazhebaifenbi the bonus percent, index_in_app the order (highest first),
-- First_Recharge_Bouns the first top-up's multiple unless backUp is '0'; 10072 is the month card (ShopSys.yk_id).
CREATE TABLE rmb_goods (id INTEGER PRIMARY KEY, ziyuanshu INTEGER, renmingbi REAL, closeItem INTEGER, type INTEGER,
 dazhebaifenbi REAL, bgName TEXT, name TEXT, goods_no TEXT, index_in_app INTEGER, First_Recharge_Bouns TEXT, backUp TEXT);
INSERT INTO rmb_goods VALUES
 (10001, 60, 6, 0, 1, 0, 'gem_01', '60 diamonds', 'diamond_60', 1, '2', '1'),
 (10002, 300, 30, 0, 1, 5, 'gem_02', '300 diamonds', 'diamond_300', 2, '2', '1'),
 (10003, 980, 98, 0, 1, 10, 'gem_03', '980 diamonds', 'diamond_980', 3, '0', '0'),
 (10004, 1980, 198, 0, 1, 15, 'gem_04', '1980 diamonds', 'diamond_1980', 4, '0', '0'),
 (10072, 300, 25, 0, 2, 0, 'yueka', 'Month card', 'month_card', 5, '0', '300 diamonds and 100 a day');
-- ---- The player's skills (skillConfig.loadConfig) ----
-- skill_lvl_up: a skill at level lvl goes up one level for merit x the weight of its type x the weight of its
-- quality, paid in coin (skillData.get_lvl_up_need); skill_weight: the weights, "common,mustKill" and one for
-- each quality 1 to 6; skill_qua_up: what a skill of quality qua costs to go up a quality, up to three
-- "resource id,count" (1 coin, 4 diamonds; "0" none), none at the top quality.
CREATE TABLE skill_lvl_up (lvl INTEGER PRIMARY KEY, merit INTEGER);
INSERT INTO skill_lvl_up VALUES (1, 100), (2, 200), (3, 300), (4, 400), (5, 500), (6, 600), (7, 700), (8, 800), (9, 900);
CREATE TABLE skill_weight (skill_type TEXT, skill_qua TEXT);
INSERT INTO skill_weight VALUES ('1,1.5', '1,1.2,1.5,2,2.5,3');
CREATE TABLE skill_qua_up (qua INTEGER PRIMARY KEY, cfg1 TEXT, cfg2 TEXT, cfg3 TEXT);
INSERT INTO skill_qua_up VALUES (1, '1,500', '0', '0'), (2, '1,1000', '4,10', '0'), (3, '1,2000', '4,20', '0'),
 (4, '1,4000', '4,40', '0'), (5, '1,8000', '4,80', '0');
-- the souls a broken-down hero gives (6000, itemPackMgr.com_soul_id)
INSERT INTO item_resources VALUES (6000, '0', 'Soul', 'Item,res_soul', 1, 0, 'Souls.');

-- normal_equip (NormalEquipDate): the heroes' equipment of the bag; type EquipType (1 main hand, 2 off hand ...),
-- job the careers that wear it (hero_career), prop a JSON list of {"id" enuXdRoleProp, "base", "delta" a level},
-- sell {"id" 1 coin, "base", "delta" a level above 1}. A new player holds the pieces of his career
-- (Packs.Equip.cs). A level up costs the coin of the piece's level (normal_equip_lvlup); a star up the material
-- "item,count" of its quality and star ("0" at the top), and a star scales the props' level part by mofy
-- (normal_equip_star, NormalEquipUpStar).
CREATE TABLE normal_equip (id INTEGER PRIMARY KEY, name TEXT, icon TEXT, quality INTEGER, type INTEGER, job TEXT,
 prop TEXT, sell TEXT);
INSERT INTO normal_equip VALUES
 (180001, 'Bronze sword', 'Equip,ne_sword', 1, 1, '1,3', '[{"id":11,"base":20,"delta":4}]', '{"id":1,"base":50,"delta":10}'),
 (180002, 'Oak staff', 'Equip,ne_staff', 1, 1, '2', '[{"id":11,"base":16,"delta":4}]', '{"id":1,"base":50,"delta":10}'),
 (180003, 'Bronze shield', 'Equip,ne_shield', 1, 2, '1,2,3', '[{"id":17,"base":10,"delta":2},{"id":1,"base":50,"delta":10}]',
  '{"id":1,"base":40,"delta":8}');
CREATE TABLE normal_equip_lvlup (lvl INTEGER PRIMARY KEY, coin INTEGER);
INSERT INTO normal_equip_lvlup VALUES (1, 100), (2, 150), (3, 200), (4, 250), (5, 300), (6, 350), (7, 400), (8, 450), (9, 500);
CREATE TABLE normal_equip_star (quality INTEGER, star INTEGER, star_limit INTEGER, material TEXT, mofy REAL);
INSERT INTO normal_equip_star VALUES (1, 0, 2, '5000,2', 1), (1, 1, 2, '5000,4', 1.2), (1, 2, 2, '0', 1.5);
-- an ore's price in diamonds, for the ore a star up lacks (itemData.priceInDiamond, which its buy prompt shows;
-- shop/buyOre takes it)
ALTER TABLE item_resources ADD COLUMN priceInDiamond INTEGER NOT NULL DEFAULT 0;
UPDATE item_resources SET priceInDiamond = 2 WHERE type = '1';
-- whether the bag sells a resource (itemData.can_sale: 1 sold for its price, as the item table's): those with a price
ALTER TABLE item_resources ADD COLUMN can_sale INTEGER NOT NULL DEFAULT 0;
UPDATE item_resources SET can_sale = 1 WHERE price > 0;

-- ---- The battle (mapBaseDB.loadConfig, configDB.loadConfig) ----
-- area: id, name, describe, type (mapDefine.areaType), areaNo, need_lvl.
CREATE TABLE area (id INTEGER PRIMARY KEY, name TEXT, describe TEXT, type INTEGER, areaNo INTEGER, need_lvl INTEGER);
INSERT INTO area VALUES (1, 'Border', 'The border villages.', 1, 1, 1);
-- two chapters more, each of one stage (the second's raiders as weak as the first's, the third's too strong for a
-- new player: a lost battle offers to revive); the elite stages open once the third is reached (UIStringMag.EliteDuOpenNeed)
INSERT INTO area VALUES (2, 'Hills', 'The hill roads.', 1, 2, 1), (3, 'Forest', 'The old forest.', 1, 3, 1);

-- map: read by position (mapBaseDB._init_map). levelType 1 = kill the monsters in time, mapType 1 = normal;
-- monsterInfo holds the waves (monsters are role ids, CreatePos a born point id); reward a rewardContent JSON
-- object (map 3: coin, a heraldry part and a hero's souls, Packs.Map.cs gives them on a win); pictures "atlas,sprite".
CREATE TABLE map (id INTEGER PRIMARY KEY, name TEXT, describe TEXT, stamina INTEGER, area_id INTEGER, levelType INTEGER,
 mapType INTEGER, exp INTEGER, lvl_need INTEGER, dayTimes INTEGER, sceneName TEXT, meAction INTEGER, friendAction INTEGER,
 areaPos INTEGER, KillThisId INTEGER, KillThisNum INTEGER, monsterInfo TEXT, time INTEGER, star_time INTEGER, reward TEXT,
 small_pic TEXT, icon TEXT, music TEXT, sub_id TEXT, icon_before TEXT, icon_bg TEXT, diaoluoshuoming TEXT, MapIntensity REAL);
INSERT INTO map VALUES
 (1, 'Village gate', 'Drive the raiders from the gate.', 6, 1, 1, 1, 60, 1, 99, 'Map_01', 0, 0, 1, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":2,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{"coin":50}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
-- the elite stage of the same place (mapType 2), tried dayTimes 2 a day (Packs.Map.cs)
 (2, 'Gate tower', 'Take the tower over the gate.', 12, 1, 1, 2, 120, 1, 2, 'Map_01', 0, 0, 1, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":3,"Level":2,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{"coin":100}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
 (3, 'Hill road', 'Clear the hill road.', 6, 2, 1, 1, 80, 1, 99, 'Map_01', 0, 0, 1, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":2,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{"coin":50,"hallow":[{"id":1011}],"spirit":[{"id":6001,"qtt":10}]}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
 (4, 'Forest edge', 'Hold the forest edge.', 6, 3, 1, 1, 100, 1, 99, 'Map_01', 0, 0, 1, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":3,"Level":30,"Intensity":1,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
-- the arena's map (arenaSys.mapID): no waves, the foe's team is the fight
 (10002, 'Arena', 'A fight with a player of the ladder.', 0, 0, 1, 3, 0, 15, 99, 'Map_01', 0, 0, 0, 0, 0,
  '{"TriggerEventList":[],"MonsterWaveInfoList":[],"WaveTaInfoList":[],"CreatePos":[]}',
  180, 120, '{}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
-- the new player's first fight (config 8, lgTrainingMag's step 1): the raiders of the gate, outside the areas
 (10000, 'First fight', 'The hero''s first fight.', 0, 0, 1, 3, 0, 1, 99, 'Map_01', 0, 0, 0, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":2,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1);
-- the union window's maps: its dungeon (unionFB.map_id, unionSys.FunbeBossId), whose reward the server gives a
-- won fight (union/battleOver), and its boss's (the server stand-in's union boss, Packs.Union.cs), whose monster of
-- level -1 is the boss at the union's boss level and life (xdBattleSceneLeader.Boss_Lav, Boss_NowHp)
INSERT INTO map VALUES
 (10004, 'Union dungeon', 'The union''s raiders in the old keep.', 0, 0, 1, 3, 0, 10, 99, 'Map_01', 0, 0, 0, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":2,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{"coin":300,"unionCoin":20,"unionScore":50}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1),
 (10006, 'Union boss', 'The warlord of the old keep.', 0, 0, 1, 3, 0, 20, 99, 'Map_01', 0, 0, 0, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":1,"StartTime":0,"TimeAddWaveList":[{"WaveId":"1","CreateTime":0}]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":1,"Level":-1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1);

-- config: id (configDB.createCfgClass), describe, config JSON. 3 = born points (mapStartPosCfg): 0 the team,
-- 1 the arena's foe (BattleSceneNpcMag), 2 and 3 the monsters.
CREATE TABLE config (id INTEGER PRIMARY KEY, describe TEXT, config TEXT);
-- 8 = the new player's first fight (NewLeaderCfg): its map, the player's level and quality there, the foes.
INSERT INTO config VALUES
 (8, 'First fight', '{"mapId":10000,"level":1,"quality":1,"enemy":[]}');
INSERT INTO config VALUES
 (3, 'Born points', '{"points":[{"id":0,"po":"12,0,20"},{"id":1,"po":"18,0,20"},{"id":2,"po":"18,0,20"},{"id":3,"po":"30,0,20"}]}');

-- (the way in) 15 = star rules (starCfg): per star the soul to activate and to upgrade, and the growth
-- "per" (percent of the level-scaled stats, babyConfig.list_star) a role of that star gets.
INSERT INTO config VALUES
 (15, 'Stars', '{"soul":[{"star":0,"activate":0,"upgrade":10},{"star":1,"activate":10,"upgrade":20},{"star":2,"activate":20,"upgrade":40},{"star":3,"activate":40,"upgrade":80},{"star":4,"activate":80,"upgrade":160},{"star":5,"activate":160,"upgrade":0}],"growth":[{"star":0,"per":0},{"star":1,"per":10},{"star":2,"per":20},{"star":3,"per":35},{"star":4,"per":50},{"star":5,"per":70}]}');

-- (the team) 11 = the heroes the player leads (zhujueBabyOpenCfg): from each level the fight places open
-- (qttLimit's qtt), and the helper places from their levels (xiaohuoban: place, minLv; troop/setPartner).
INSERT INTO config VALUES
 (11, 'Team places', '{"qttLimit":[{"level":1,"qtt":1},{"level":10,"qtt":2},{"level":20,"qtt":3},{"level":30,"qtt":4}],"xiaohuoban":[{"pos":1,"minLv":10},{"pos":2,"minLv":20}]}');

-- ---- The bag (itemDataDB.loadConfig) ----
-- item: icon "atlas,sprite"; using_type itemDefine.item_using_type (2 diamond card, 3 coin card, 4 stamina,
-- 5 exp: a hero's, the player's by the exp cards 1040-1044 of its panel, lgLvlUpMag); using_param what one use gives; condition_type itemDefine.item_use_condition (1 the player's level, 2 the hero's),
-- limit_param its bound; price the coin one sells for; is_can_use 0 usable, 1 not (as the inventory panel
-- reads it: UIInventoryLeftMag.SetIsCanUse); can_sale 1 for sale, 0 not.
CREATE TABLE item (id INTEGER PRIMARY KEY, name TEXT, icon TEXT, quality INTEGER, using_type INTEGER, using_param REAL,
 condition_type INTEGER, limit_param REAL, describe TEXT, price INTEGER, is_can_use INTEGER, can_sale INTEGER);
INSERT INTO item VALUES
 (1001, 'Coin pouch',     'Item,item_1001', 1, 3, 500, 1, 1,  'Gives 500 coin.',          10, 0, 1),
 (1002, 'Stamina potion', 'Item,item_1002', 2, 4, 30,  1, 5,  'Gives 30 stamina.',        20, 0, 1),
 (1003, 'Diamond shard',  'Item,item_1003', 3, 2, 10,  1, 10, 'Gives 10 diamonds.',       50, 0, 1),
 (1004, 'Old map',        'Item,item_1004', 1, 14, 0,  0, 0,  'A keepsake; it cannot be sold.', 0, 1, 0),
 (1092, 'Speaker',        'Item,item_1092', 2, 17, 1,  0, 0,  'Sends a message to every player (the chat''s speaker).', 10, 1, 1),
 (1005, 'Exp scroll',     'Item,item_1005', 2, 5, 150, 2, 1,  'A hero gains 150 exp.',    15, 0, 1),
 (1040, 'Exp card I',     'Item,item_1040', 1, 5, 50,  1, 1,  'The player gains 50 exp.',   5, 0, 1),
 (1041, 'Exp card II',    'Item,item_1041', 2, 5, 100, 1, 1,  'The player gains 100 exp.', 10, 0, 1),
 (1042, 'Exp card III',   'Item,item_1042', 3, 5, 200, 1, 1,  'The player gains 200 exp.', 20, 0, 1),
 (1043, 'Exp card IV',    'Item,item_1043', 4, 5, 500, 1, 1,  'The player gains 500 exp.', 50, 0, 1),
 (1044, 'Exp card V',     'Item,item_1044', 5, 5, 1000, 1, 1, 'The player gains 1000 exp.', 100, 0, 1);

-- role_exp (roleDataDB.loadLvlExpConfig): the exp a role needs to leave each level; 0 at the top level, 32, the
-- highest the client gates on (the guide opens the team there, lgTrainingMag; unions and the arena from 10 and 15).
CREATE TABLE role_exp (lvl INTEGER PRIMARY KEY, exp INTEGER);
INSERT INTO role_exp VALUES (1, 100), (2, 200), (3, 300), (4, 400), (5, 500), (6, 600), (7, 700), (8, 800), (9, 900), (10, 1000), (11, 1100), (12, 1200), (13, 1300), (14, 1400), (15, 1500), (16, 1600), (17, 1700), (18, 1800), (19, 1900), (20, 2000), (21, 2100), (22, 2200), (23, 2300), (24, 2400), (25, 2500), (26, 2600), (27, 2700), (28, 2800), (29, 2900), (30, 3000), (31, 3100), (32, 0);

-- (the arena) 7 = prices of what diamonds buy (buyCfg.init reads every section): the arena's challenge
-- refill costs base + delta x (times bought, up to increaseLimit), ending its cooldown arenaRefreshTime's base;
-- the stamina a shop buy gives (diamondToSta's amount; its prices stand in vip_price).
INSERT INTO config VALUES
 (7, 'Buy', '{"diamondToSta":{"price":{"base":20,"delta":10,"increaseLimit":15},"amount":120},"diamondToCoin":{"price":{"base":10,"delta":5,"increaseLimit":15},"amount":{"base":1000,"delta":100}},"friendMax":{"general":{"init":20},"buy":{"max":10,"price":{"base":10,"delta":5}}},"packageMax":{"general":{"init":50,"giveaway":0},"buy":[{"page":3,"price":20},{"page":4,"price":40},{"page":5,"price":80}]},"heroMax":{"general":{"init":10,"incBeginLv":10,"incEndLv":60,"delta":1},"buy":{"max":20,"price":{"base":20,"delta":10}}},"revivePrice":{"base":20,"delta":10,"increaseLimit":5,"maxTime":3},"refreshDaily":{"base":100,"delta":0},"refreshEpic":{"base":20,"delta":10,"increaseLimit":5},"battlefieldSuperAtk":{"base":10,"delta":5},"sp":{"general":{"recover_max":10,"recover_cd":300},"buy":{"recover_num":10,"price":{"base":10,"delta":10,"increaseLimit":10}}},"arenaRefresh":{"base":10,"delta":5,"increaseLimit":3},"arenaRefreshTime":{"base":50,"delta":0}}');

-- (the maps) 16 = the sweep (saodanCfg): past the VIP tier's free sweeps a day (vip.saodangcishu) a sweep costs
-- price's base diamonds (Packs.Map.cs).
INSERT INTO config VALUES
 (16, 'Sweep', '{"hangingOver":{"normal":{"freeTimes":0},"yk":{"freeTimes":0},"price":{"base":2,"delta":0,"increaseLimit":0}}}');

-- (the shop) 20 = the mall's shops (storeCfg): id (MallType_), name, the resource a refresh costs
-- (flashneed_id: 1 coin, 2 repute, 3 merit, 4 diamond) and the level the shop opens at; Packs.Shop.cs
-- stocks them.
INSERT INTO config VALUES
 (20, 'Store', '{"categoryList":[{"id":1,"Name":"Grocery","flashneed_id":4,"minLv":1},{"id":2,"Name":"Repute shop","flashneed_id":2,"minLv":5},{"id":4,"Name":"Big mall","flashneed_id":4,"minLv":1}]}');

-- (the union) 19 = union rules (unionCfg.init reads every key): members at most, the diamonds a new union
-- costs (a new role's 50, State.StartDiamond; Packs.Social.cs takes both from here), the levels to join and to create one, the notice length, (maxMember is the 50 rows of lgHaveUnionMsg.MemberLimit)
-- the hours before joining again after leaving.
INSERT INTO config VALUES
 (19, 'Union', '{"maxMember":50,"create_need":50,"boss_default_times":3,"boss_can_refresh_times":1,"join_lvl":10,"create_lvl":15,"declaration_count":40,"boss_refresh_price":50,"zh_count_max":2,"leave_can_join_time":24,"leave_can_join_last_union_time":24}');

-- (the daily quests and achievements, rewardDB.loadConfig) reward_content: a reward's text and what it gives, as
-- rewardContent.init reads it; daily_reward: a task of the day: type 1 = fights in the arena (Packs.Arena.cs counts
-- them), required how many, reward_id its content, finish_need what finishing it at once costs, quality its frame;
-- mainline_reward: an achievement, taken once: type 1 = the player's level, 2 = fights in the arena in all.
CREATE TABLE reward_content (id INTEGER PRIMARY KEY, describe TEXT, reward TEXT);
INSERT INTO reward_content VALUES
 (1, 'Coin for a fight in the arena.', '{"coin":500}'),
 (2, 'Diamonds and repute for three fights in the arena.', '{"diamond":20,"repute":50}'),
 (3, 'Reach level 20.', '{"coin":2000}'),
 (4, 'Fight five times in the arena.', '{"diamond":30}');
CREATE TABLE daily_reward (id INTEGER PRIMARY KEY, title TEXT, icon TEXT, type INTEGER, required INTEGER, target TEXT,
 reward_id INTEGER, finish_need INTEGER, quality INTEGER);
INSERT INTO daily_reward VALUES
 (1, 'Arena challenger', 'Task,task_arena', 1, 1, '', 1, 10, 1),
 (2, 'Arena regular', 'Task,task_arena', 1, 3, '', 2, 20, 2);
CREATE TABLE mainline_reward (id INTEGER PRIMARY KEY, title TEXT, icon TEXT, type INTEGER, required INTEGER, target TEXT,
 reward_id INTEGER, quality INTEGER);
INSERT INTO mainline_reward VALUES
 (1, 'Seasoned', 'Task,task_level', 1, 20, '', 3, 2),
 (2, 'Arena veteran', 'Task,task_arena', 2, 5, '', 4, 3);

-- (the sign-in rewards, Packs.Reward.cs) reward_content 101 to 107: the rewards of the first to the seventh login
-- day of a month, as the login-days window (ui7DayMag) shows them.
INSERT INTO reward_content VALUES
 (101, 'Day 1: coin.', '{"coin":1000}'), (102, 'Day 2: diamonds.', '{"diamond":10}'),
 (103, 'Day 3: coin.', '{"coin":2000}'), (104, 'Day 4: stamina.', '{"sta":30}'),
 (105, 'Day 5: coin and repute.', '{"coin":3000,"repute":50}'), (106, 'Day 6: diamonds.', '{"diamond":20}'),
 (107, 'Day 7: diamonds and coin.', '{"diamond":50,"coin":5000}');

-- (the speaker) xiaolaba: the broadcasts (xiaoLaBaCfg.loadConfig): id the broadcast entry's, lv its place (4 the speaker's
-- banner, xiaoLaBaShowMgr; 3 the system's, xiaoLaBaSysShow), repeat, up to three templates (xiaoLaBaMsg: "fill_kind_slot"
-- tokens, 1 a role "name;quality", 9 a text; the banner takes the name up to the "：" and leaves out the last 16 characters),
-- backup, conditional, time shown, closeLaBa, required the diamonds a message costs without a speaker item.
CREATE TABLE xiaolaba (id INTEGER PRIMARY KEY, lv INTEGER, repeat INTEGER, info1 TEXT, info2 TEXT, info3 TEXT, backup TEXT,
 conditional TEXT, time REAL, closeLaBa INTEGER, required INTEGER);
-- 99001 a player's message (the speaker), 99002 the server's announcement of a new hero called up (3 a hero's role id).
INSERT INTO xiaolaba VALUES (99001, 4, 0, 'fill_1_1,：,fill_9_2,[ffffff]', '', '', '', '', 6, 0, 10),
 (99002, 3, 0, 'fill_1_1, called up ,fill_3_2', '', '', '', '', 6, 0, 0);

-- (the union) union_icon: the emblems a union picks (unionCfgDB.loadConfig), icon "atlas,sprite".
CREATE TABLE union_icon (icon_id INTEGER PRIMARY KEY, icon TEXT);
INSERT INTO union_icon VALUES (1, 'UI_Icon_Clan,clan_01'), (2, 'UI_Icon_Clan,clan_02'), (3, 'UI_Icon_Clan,clan_03');

-- (the summons) 1 = the calls (callCfg): "need" is "item id,count" paid per call (1 coin, 4 diamonds).
INSERT INTO config VALUES
 (1, 'Call', '{"normal":{"need":"1,1000","title":"Call","descr":"A hero for coin.","icon":"Call,call_normal"},"excellent":{"need":"4,100","title":"Grand call","descr":"A hero for diamonds.","icon":"Call,call_excellent"},"goddess":{"need":"4,300","title":"Sacred call","descr":"A rare hero.","icon":"Call,call_goddess"}}');

-- (the summons) 17 = the weekly sacred call (SuperCallCongfig; shop/init sends its "weekly" as weeklySumnCfg):
-- its price base + delta x (times called, up to increaseLimit) and one entry a weekday (lgSuperCall.NowDay).
INSERT INTO config VALUES
 (17, 'Weekly call', '{"weekly":{"price":{"base":300,"delta":50,"increaseLimit":5},"title":"Sacred call","descr":"A rare hero of the week.","icon":"Call,call_goddess","summonCfg":[{"week":1,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":2,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":3,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":4,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":5,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":6,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"},{"week":7,"price":{"base":300,"delta":50,"increaseLimit":5},"minLv":1,"specificDrop":"Call,call_goddess","randomDrop":"{\"coin\":1000}"}]}}');

-- (the summons) the heroes a call draws (role_type 2, roleType.RT_BABY): the wizard's and the shooter's rows
-- under their own ids.
INSERT INTO role SELECT 101, 'Frost mage', normalAttack, magicAttack, phyDefense, magicDefense, life, lifeRec,
 unused, strength, strengthAdd, agile, agileAdd, wit, witAdd, stamina, staminaAdd, att_speed, move_speed, att_range,
 guardRange, seeRange, critProb, critValue, dodgeProb, phyDefense_strike, magicDefense_strike, shield, CDReduce,
 quality, exp, attack_type, rat, hero_type, fbxName, 101, icon, ai_level, 2, realDefense, upgrageCfg, hero_career,
 music_cfg, health_recvpre, star, race, MagicShield, describe, hujiao, BGdescribe, damage_reduction, teancity FROM
 role WHERE id = 2;
INSERT INTO role SELECT 102, 'Ranger', normalAttack, magicAttack, phyDefense, magicDefense, life, lifeRec, unused,
 strength, strengthAdd, agile, agileAdd, wit, witAdd, stamina, staminaAdd, att_speed, move_speed, att_range,
 guardRange, seeRange, critProb, critValue, dodgeProb, phyDefense_strike, magicDefense_strike, shield, CDReduce,
 quality, exp, attack_type, rat, hero_type, fbxName, 102, icon, ai_level, 2, realDefense, upgrageCfg, hero_career,
 music_cfg, health_recvpre, star, race, MagicShield, describe, hujiao, BGdescribe, damage_reduction, teancity FROM
 role WHERE id = 3;
-- (the heroes' souls, Packs.Hero.cs) the soul items of those heroes (6001-6099, itemPackMgr's souls; type 5 shows
-- them in the soul frames), which a reward's "spirit" drops (map 3: 10 of the frost mage's); hero_soul: a hero's (its
-- real id) soul item, its place in the shop's order and the common souls its call may use (goddessData,
-- BabyCallConfig.init_goddess_state_from_net).
INSERT INTO item_resources (id, type, name, icon, quality, price, describe) VALUES (6001, '5', 'Frost mage soul', 'Item,res_soul', 2, 0, 'Souls of the frost mage.'),
 (6002, '5', 'Ranger soul', 'Item,res_soul', 2, 0, 'Souls of the ranger.');
CREATE TABLE hero_soul (id INTEGER PRIMARY KEY, soul_id INTEGER, shopId INTEGER, can_use_comSoul INTEGER);
INSERT INTO hero_soul VALUES (101, 6001, 1, 0), (102, 6002, 2, 0);

-- (the battlefield, Packs.Battlefield.cs) its fights' map (the level brackets' map_id): the arena's, under its own id
INSERT INTO map SELECT 10010, 'Battlefield', 'A fight with a player of the bracket.', stamina, area_id, levelType, mapType,
 exp, 30, dayTimes, sceneName, meAction, friendAction, areaPos, KillThisId, KillThisNum, monsterInfo, time, star_time,
 reward, small_pic, icon, music, sub_id, icon_before, icon_bg, diaoluoshuoming, MapIntensity FROM map WHERE id = 10002;
-- (the expedition, Packs.Expedition.cs) its fights' map (arenaSys.YzmapID): the arena's, under its own id
INSERT INTO map SELECT 10005, 'Expedition', 'A fight with another player''s team.', stamina, area_id, levelType, mapType,
 exp, lvl_need, dayTimes, sceneName, meAction, friendAction, areaPos, KillThisId, KillThisNum, monsterInfo, time, star_time,
 reward, small_pic, icon, music, sub_id, icon_before, icon_bg, diaoluoshuoming, MapIntensity FROM map WHERE id = 10002;
-- 13 = a bracket's rank rewards (soRankjlCfg), 14 = its rewards of wins in a row (soLSjlCfg: comboTimes the wins), by
-- the brackets' ids; rwdId a reward_content row.
INSERT INTO config VALUES
 (13, 'Battlefield ranks', '{"rwdList":[{"area":1,"rwd":[{"icon":"Item,res_diamond","rwdId":303,"name":"First of the bracket"}]},{"area":2,"rwd":[{"icon":"Item,res_diamond","rwdId":303,"name":"First of the bracket"}]}]}'),
 (14, 'Battlefield streaks', '{"rwdList":[{"area":1,"rwd":[{"icon":"Item,res_coin","rwdId":301,"name":"Two wins","comboTimes":2},{"icon":"Item,res_diamond","rwdId":302,"name":"Five wins","comboTimes":5}]},{"area":2,"rwd":[{"icon":"Item,res_coin","rwdId":301,"name":"Two wins","comboTimes":2},{"icon":"Item,res_diamond","rwdId":302,"name":"Five wins","comboTimes":5}]}]}');
INSERT INTO reward_content VALUES
 (301, 'Two wins in a row on the battlefield.', '{"coin":1000}'),
 (302, 'Five wins in a row on the battlefield.', '{"diamond":20}'),
 (303, 'First of a battlefield bracket.', '{"diamond":50}');

-- (the trial, shilianSys.loadConfig) shilian_mod: a campaign (zyType, zy_type) with its texts, reward_content of its
-- end (rewardID), tries a day (allTimes), icons "atlas,sprite", races allowed (100 any team) and the weekdays it is
-- open (0 Sunday); shilian: a trial of it (type) with its stamina, map, level and icon. Map 20001 (of no area, as
-- the arena's): two waves, one after the other (TriggerEvent 4), the second the boss (monster 500, the bossId trial/startSB gives).
CREATE TABLE shilian_mod (zyType INTEGER PRIMARY KEY, zyName TEXT, describe1 TEXT, describe2 TEXT, describe3 TEXT,
 describe4 TEXT, describe5 TEXT, rewardID INTEGER, allTimes INTEGER, icon TEXT, slname_icon TEXT, race TEXT, open TEXT);
INSERT INTO shilian_mod VALUES
 (1, 'Misty Woods', 'Any team.', 'Two tries a day.', 'A rest of ten minutes after each.', 'Coin.', 'Your team fights.',
  201, 2, 'Exam,zy_1', 'Exam,zy_name_1', '100', '0,1,2,3,4,5,6');
CREATE TABLE shilian (type INTEGER PRIMARY KEY, zyType INTEGER, name TEXT, describe TEXT, allTimes INTEGER,
 staNeed INTEGER, mapID INTEGER, openLvl INTEGER, icon TEXT);
INSERT INTO shilian VALUES (1, 1, 'Woods edge', 'Raiders and their chief.', 2, 6, 20001, 20, 'Exam,level_1');
INSERT INTO reward_content VALUES (201, 'A trial of the Misty Woods won.', '{"coin":300}');
INSERT INTO map VALUES
 (20001, 'Woods edge', 'Raiders and their chief.', 0, 0, 1, 3, 0, 20, 99, 'Map_01', 0, 0, 1, 0, 0,
  '{"TriggerEventList":[{"TriggerEvent":4,"StationaryTime":1.0,"WaveList":["1","2"],"WallList":[],"StartTime":0,"CreateTime":[]}],"MonsterWaveInfoList":[{"WaveId":1,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":1,"MonsterType":1,"Amount":2,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]},{"WaveId":2,"CampId":1,"CampState":2,"InBSId":0,"TipId":0,"AttackId":1,"MonsterList":[{"MonsterId":500,"MonsterType":1,"Amount":1,"Level":1,"Intensity":0.3,"Interval":0,"CreatePos":"2","SkillId":"","IsCaption":0,"AStr":""}]}],"WaveTaInfoList":[],"CreatePos":[]}',
  300, 120, '{}', 'Map,mini_01', 'Map,icon_01', '', '0', 'Map,icon_01', 'Map,bg_01', '', 1);
