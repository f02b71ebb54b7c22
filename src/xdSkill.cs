// The skill base, the ground-area buffers and their manager stand in namespace xdSkill, as the
// scripts that name xdSkill.xdSkillBase, xdSkill.terrainBufferMgr and xdSkill.xdTerrainBuffer or
// use xdSkill expect; every other script names them without the namespace.
global using xdSkill;
