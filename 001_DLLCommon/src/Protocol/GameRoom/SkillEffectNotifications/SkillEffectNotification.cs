using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    /// <summary>
    /// Base of all skill effect notices; pID is the protocol id each subclass fixes in its
    /// constructor and must stay unique and unchanged across client and server.
    /// </summary>
    public class SkillEffectNotification
    {
        /// <summary>
        /// Damage notices use the 1000000 range, round and tutorial notices the 2000000 range.
        /// </summary>
        public int pID;
        public long caster;
        /// <summary>
        /// efseqid tells apart separate effect instances so a later end or remove notice can refer
        /// to the one it closes.
        /// </summary>
        public long efseqid;
        //end용도와 compile_test용도 추가
        public int stype;
        /// <summary>
        /// The skill level is not carried here; it travels with the skill itself.
        /// </summary>
        public int efidx; //clv는 스킬에 있음 없어도 됨
    } //노티 리스트

    /// 노티
    public class SNotice_SEN_Captain_HP_Damage : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        /// <summary>
        /// dmg and a_dmg are sent apart, and prev and post pairs let the client animate shield
        /// first, then HP.
        /// </summary>
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_Captain_HP_Damage()
        {
            // Same field layout as the other HP damage notices, but this id selects its own client
            // handling.
            pID = 1000002;
        }


    }

    /// <summary>
    /// Healing notice; post_hp minus prev_hp gives the applied heal, which may be smaller than
    /// heal.
    /// </summary>
    public class SNotice_SEN_Captain_HP_Healing : SkillEffectNotification
    {
        public long who;
        public int heal;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_Captain_HP_Healing()
        {
            pID = 1000003;
        }

    }

    public class SNotice_SEN_Captain_HP_Damage_2 : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_Captain_HP_Damage_2()
        {
            // Same fields as the 1000002 damage notice but a separate id, so handlers must not be
            // merged by field shape.
            pID = 1000017;
        }

        public void test()
        {
            
        }
    }

    // RM 에서 TOV 적용 문제 해결을 위해
    public class SNotice_SEN_Captain_HP_Damage_BY_TRAP :SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_Captain_HP_Damage_BY_TRAP()
        {
            // Kept as its own id so damage from a trap can be told apart from combat damage.
            pID = 1000018;
        }
    }

    //지속데미지 : TimeOfEntity용
    public class SNotice_SEN_Cantain_HP_Damage_DOT : SkillEffectNotification
    {
        public long who;
        public int dotdmg;
        public int prev_hp;
        public int post_hp;
        public int prev_shield;
        public int post_shield;
        public SNotice_SEN_Cantain_HP_Damage_DOT()
        {
            // Damage over time; dotdmg is applied each time it ticks.
            pID = 1000025;
        }
    }

    public class SNotice_SEN_Direction_Blizzard : SkillEffectNotification
    {
        public SNotice_SEN_Direction_Blizzard()
        {
            // Carries no fields; the pID alone triggers the effect.
            pID = 1000046;
        }
    }

    // RM 에서 TOV 적용 문제 해결을 위해
    public class SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int prev_hp;
        public int post_hp;
        public int gold;
        public int prev_gold;
        public int post_gold;
        public SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP()
        {
            // HP loss and gold loss arrive together in one notice, so both must be applied at
            // once.
            pID = 1000049;
        }
    }


    ////////////////////////////////////////////////////
    //장비 효과 서바이벌 오브 네이션즈
    //SM적 전투 효과: 단결시킨 함포
    public class SNotice_SEN_Captain_HP_Damage_Smash : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_Captain_HP_Damage_Smash()
        {
            // Same layout as the other HP damage notices; only the pID differs.
            pID = 1000066;
        }
    }

    //BSA적 전투효과 : 기운찬 공격
    public class SNotice_SEN_WuKong_Captain_HP_Damage : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_WuKong_Captain_HP_Damage()
        {
            // Same layout as the other HP damage notices; only the pID differs.
            pID = 1000073;
        }
    }

    // PoMoSa 효과 : 양측면 대포
    public class SNotice_SEN_Captain_HP_Damage_DoubleGuns : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        /// <summary>
        /// orderid orders the separate hits when the effect fires more than once.
        /// </summary>
        public int orderid;
        public SNotice_SEN_Captain_HP_Damage_DoubleGuns()
        {
            // Same damage layout with orderid added; only the pID and orderid differ.
            pID = 1000075;
        }
    }

    // 서바이벌 오브 네이션즈
    //GYS 전투 효과 : 한칼에 베이다 
    public class SNotice_SEN_GuanYu_Captain_HP_Damage : SkillEffectNotification
    {
        //who에게 데미지
        public long who;
        public int dmg;
        public int a_dmg;
        public int prev_shield;
        public int post_shield;
        public int prev_hp;
        public int post_hp;
        public SNotice_SEN_GuanYu_Captain_HP_Damage()
        {
            // Same layout as the other HP damage notices; only the pID differs.
            pID = 1000076;
        }
    }


    /// <summary>
    /// Fortress stat up; v is the change and st the resulting stat.
    /// </summary>
    public class SNotice_SEN_FortressStUP : SkillEffectNotification
    {
        public int fort;
        public int v;
        public int st;
        public SNotice_SEN_FortressStUP()
        {
            pID = 1000007;
        }

    }

    /// <summary>
    /// Fortress stat down; same fields as the stat up notice under a different id.
    /// </summary>
    public class SNotice_SEN_FortressStDN : SkillEffectNotification
    {
        public int fort;
        public int v;
        public int st;
        public SNotice_SEN_FortressStDN()
        {
            pID = 1000008;
        }
    }

    /// <summary>
    /// Fortress built for owner at level lv with stat st.
    /// </summary>
    public class SNotice_SEN_FortressBuild : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int lv;
        public int st;
        public SNotice_SEN_FortressBuild()
        {
            pID = 1000011;
        }
    }

    /// <summary>
    /// Level down and level up share the same fields but use separate ids.
    /// </summary>
    public class SNotice_SEN_FortressLvDN : SkillEffectNotification
    {
        public int fort;
        public int lv;
        public int st;
        public long owner;
        public SNotice_SEN_FortressLvDN()
        {
            pID = 1000013;
        }
    }

    public class SNotice_SEN_FortressRestore : SkillEffectNotification
    {
        public int fort;
        public int st;
        public SNotice_SEN_FortressRestore()
        {
            pID = 1000014;
        }
    }

    /// <summary>
    /// fromEfidx records the effect, such as a trap, that caused the demolition.
    /// </summary>
    public class SNotice_SEN_FortressDemolish : SkillEffectNotification
    {
        public int fort;
        public int fromEfidx; //트랩에 의한 건지.
        
        public SNotice_SEN_FortressDemolish()
        {
            pID = 1000015;
        }
    }

    // 서바이벌 오브 네이션즈 (철거 예고)
    public class SNotice_SEN_Arrive_FortressDemolish : SkillEffectNotification
    {
        public int fort;

        public SNotice_SEN_Arrive_FortressDemolish()
        {
            // Announces an upcoming demolition; it is distinct from 1000015, which reports the
            // demolition itself.
            pID = 1000027; // 프로토콜 새로 넣었음.
        }
    }

    public class SNotice_SEN_FortressLvUP : SkillEffectNotification
    {
        public int fort;
        public int lv;
        public int st;
        public long owner;
        public SNotice_SEN_FortressLvUP()
        {
            pID = 1000042;
        }
    }

    //보급지 이전 노티
    public class SNotice_SEN_FortressChangeOwner : SkillEffectNotification
    {
        /// <summary>
        /// Moves fortress ownership from giver to reciver.
        /// </summary>
        public int fort;
        public long giver;
        public long reciver;
        public SNotice_SEN_FortressChangeOwner()
        {
            pID = 1000043;
        }
    }

    /// <summary>
    /// Plus and minus use separate ids; amount is always positive and the id gives the sign.
    /// </summary>
    public class SNotice_SEN_Gold_Plus : SkillEffectNotification
    {
        public long who;
        public int amount;
        public int prev;
        public int post;

        public SNotice_SEN_Gold_Plus()
        {
            pID = 1000004;
        }
    }

    public class SNotice_SEN_Gold_Minus : SkillEffectNotification
    {
        public long who;
        public int amount;
        public int prev;
        public int post;

        public SNotice_SEN_Gold_Minus()
        {
            pID = 1000005;
        }
    }

    /// <summary>
    /// Only the receiver side of a steal; the giver side comes as 1000024.
    /// </summary>
    public class SNotice_SEN_Gold_Stolen_Plus : SkillEffectNotification
    {
        public int amount;//누구에게 주냐. 스틸당한사람이 누군지 자신은 캐릭중 한명이 뺏긴다.
        public long receiver;
        public int receiver_prev;
        public int receiver_post;
        public SNotice_SEN_Gold_Stolen_Plus()
        {
            pID = 1000023;
        }
    }

    /// <summary>
    /// Only the giver side of a steal; it pairs with the 1000023 notice.
    /// </summary>
    public class SNotice_SEN_Gold_Stolen_Minus : SkillEffectNotification
    {
        public int amount;//누구에게 주냐. 스틸당한사람이 누군지 자신은 캐릭중 한명이 뺏긴다.
        public long giver;
        public int giver_prev;
        public int giver_post;

        public SNotice_SEN_Gold_Stolen_Minus()
        {
            pID = 1000024;
        }
    }

    /// <summary>
    /// Carries both sides in one notice and is used only when a gold coin is picked up.
    /// </summary>
    public class SNotice_SEN_Gold_Stolen : SkillEffectNotification
    {
        //여기서는 돈코인 획득시에만 쓴다.
        public int amount;//누구에게 주냐. 스틸당한사람이 누군지 자신은 캐릭중 한명이 뺏긴다.
        public long receiver;
        public int receiver_prev;
        public int receiver_post;

        public long giver;
        public int giver_prev;
        public int giver_post;

        public SNotice_SEN_Gold_Stolen()
        {
            pID = 1000051;
        }
    }

    // RM 에서 TOV 적용 문제 해결을 위해
    //공통 알림 (주사위 or 명령 카드)
    public class SNotice_Round_Alarm : SkillEffectNotification
    {
        /// <summary>
        /// Round alarm, sent for both dice and command-card rounds.
        /// </summary>
        public int curround;
        public int maxround;
        public SNotice_Round_Alarm()
        {
            pID = 2000003;
        }
    }

    //트랩 -> 타일 상황으로 따로 옮김.
    //obsolete : use TileBaseSN instead.
    public class SNotice_SEN_Trap_Shark : SkillEffectNotification
    {
        /// <summary>
        /// Old trap notices; new code uses TileBaseSN, but the id stays reserved.
        /// </summary>
        public int tileidx;
        public SNotice_SEN_Trap_Shark()
        {
            pID = 1000009;
        }
       
    }

    //obsolete : use TileBaseSN instead.
    public class SNotice_SEN_Trap_Gold_Burn : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_Trap_Gold_Burn()
        {
            pID = 1000010;
        }
        
    }

    //트랩
    public class SNotice_SEN_Trap_BuildAndStolen : SkillEffectNotification
    {
        /// <summary>
        /// turncnt is how many turns the trap lasts.
        /// </summary>
        public int tileidx;
        public int turncnt;
        public SNotice_SEN_Trap_BuildAndStolen()
        {
            pID = 1000030;
        }
    }
    public class SNotice_SEN_Trap_SharkAndMagnet : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_Trap_SharkAndMagnet()
        {
            pID = 1000031;
        }

    }

    public class SNotice_SEN_Trap_SharkAndBuff : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_Trap_SharkAndBuff()
        {
            pID = 1000032;
        }

    }

    //고속도장
    public class SNotice_SEN_Finish_Magnet : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_Finish_Magnet()
        {
            pID = 1000047;
        }

    }

    public class SNotice_SEN_Trap_SharkAndGoldBurn : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_Trap_SharkAndGoldBurn()
        {
            pID = 1000048;
        }
    }


    //BT/BG : Self, BA/BH : Tar
    //버프스택 긍정, 부정
    //available for  New Compile Test
    public class SNotice_SEN_Remove : SkillEffectNotification
    {
        /// <summary>
        /// Carries only the base fields; efseqid tells which effect to remove.
        /// </summary>
        public SNotice_SEN_Remove()
        {
            pID = 1000006;
        }
    }
    //공통 중첩시
    //스킬은 트랩,fort,캡틴만 해당, 카드는 not
    //1)type 별로 고유 target idx를 바들건지.
    //2)타입 넣어서 받을건지.
    //이 SEN은 GameRoom전용
    public class SNotice_SEN_Add : SkillEffectNotification
    {
        /// <summary>
        /// t_idx is read according to t_type, which defaults to Captain.
        /// </summary>
        public long t_idx;
        public SkillEffect_TargetType t_type = SkillEffect_TargetType.Captain;
        public eDestroyedWise wise;
        public int curturn;
        public int maxturn;
        public SNotice_SEN_Add()
        {
            pID = 1000012;
        }
    }
    public class SNotice_SEN_Finish : SkillEffectNotification
    {
        public SNotice_SEN_Finish()
        {
            pID = 1000016;
        }
    }

    //BG/T : react
    //턴 중첩 스킬의 대표격으로 38d를 적용.
    //captain
    public class SNotice_SEN_Immune : SkillEffectNotification
    {
        /// <summary>
        /// totdmg is the damage that would have been taken.
        /// </summary>
        public int remain; //5용
        public int totdmg; //받을 데미지
        public SNotice_SEN_Immune()
        {
            pID = 1000019;
        }
    }

    public class SNotice_SEN_Captain_CombatBuff : SkillEffectNotification
    {
        public int remain;
        public SNotice_SEN_Captain_CombatBuff()
        {
            pID = 1000020;
        }
    }

    // 압도 -> 필살기
    public class SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk : SkillEffectNotification
    {
        /// <summary>
        /// adddamage is added on top of totdmg.
        /// </summary>
        public int adddamage;  // 추가적인 데미지
        public int remain;
        public int totdmg; //받을 데미지
        public SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk()
        {
            pID = 1000022;
        }
    }

    // 반격 ... SEN_Captain_CombatBuff에 BSA로 구현합시다.
    // 빠른 받은 DMG에 기반하여 Dice 숫자대로 ㄱㄱ
    // 누구에게? 버프가진 애한테
    //보내는 타입은 덧셈!! -> 기존에는 뻼샘이지만, 이건 덧셈임.이런경우 실시간 UI로 처리하지 않고함수추가?
    //AddDmgForDot방식, 별도 EF처리. reset을 풀더라도, reactive로 누적안됨..
    //onlyServer용 effectID로 관리하자.따로 Descnoti만듦.
    //DescNoti는 자신을 effect로 가짐.
    //hp / headhp동시.
    //headHP연동 버프들을 위한 주의점.
    //갱신상황 제외
    //SubNoti인 이유는 , 뻼셈처리시  UI에 매번 갱신해줘야하기 때문 (누적이기 때문에)
    public class SNotice_SEN_Captain_CombatBuff_ReduceDMG : SkillEffectNotification
    {
        /// <summary>
        /// reduceDMG is subtracted from incoming damage and is sent as a sub-notice because the UI
        /// must refresh each time it builds up.
        /// </summary>
        public int reduceDMG;
        public int remain;
        public bool bCrack;
        public int totdmg; //받을 데미지
        public SNotice_SEN_Captain_CombatBuff_ReduceDMG()
        {
            pID = 1000026;
        }
    }

    //captain 혹은? fortress
    public class SNotice_SEN_Kick_MyHighLvFortress : SkillEffectNotification
    {
        /// <summary>
        /// bKick may be false when the move could not be done; fromtile and totile then need not
        /// differ.
        /// </summary>
        public bool bKick; //어몽어스인원 체크일 때 추방 못 시킬 수도 있다. 어몽어스 체크 할 수도.
        public long who;
        public int fromtile;
        public int totile;
        public SNotice_SEN_Kick_MyHighLvFortress()
        {
            pID = 1000028;
        }
    }

    //대포모양관리
    public class SNotice_SEN_PopUpCannon : SkillEffectNotification
    {//대포 크기 관리
        public int fortidx;
        public long who;
        public SNotice_SEN_PopUpCannon()
        {
            pID = 1000045;
        }
    }

    //거포대포 데미지
    public class SNotice_SEN_TakeDamageBYKickMyHighLvFortress : SkillEffectNotification
    {
        public int fort_dmg;
        public int prev_hp;
        public int post_hp;
        public int fortidx;
        public long who;
        public SNotice_SEN_TakeDamageBYKickMyHighLvFortress()
        {
            pID = 1000041;
        }
    }


    //captain : 18D -> 빈살만
    //40%확률로 주사위2개 + 입장시
    //타일냥 아이템 내정
    public class SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG : SkillEffectNotification
    {
        /// <summary>
        /// multiply scales damage against the enemy; totdmg is the damage received.
        /// </summary>
        public int multiply; //적에게 줄 데미지
        public int remain;
        public int totdmg; //받을 데미지
        public SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG()
        {
            pID = 1000029;
        }
    }
    
    ////////////////////////여기부터
    //필요시 new compile test.
    //장비 효과 타승선 가라앉음 
    public class SNotice_SEN_Remove_EquipSkill : SkillEffectNotification
    {
        //skill기준이다.caster..
        public List<long> targets = new List<long>();
        public SNotice_SEN_Remove_EquipSkill()
        {
            pID = 1000040;
        }
        
    }

    // 서바이벌 오브 네이션즈 :: 안심이 되었다
    public class SNotice_SEN_Ship_CoolTurn_MAX : SkillEffectNotification
    {
        public long who;
        public int cardidx;
        public SNotice_SEN_Ship_CoolTurn_MAX()
        {
            pID = 1000036;
        }
    }

    // 서바이벌 오브 네이션즈 :: 군함새
    public class SNotice_SEN_Ship_CoolTurn_Init : SkillEffectNotification
    {
        public long who;
        public int cardidx;
        public SNotice_SEN_Ship_CoolTurn_Init()
        {
            pID = 1000037;
        }
    }

    /// <summary>
    /// Cooldown charge shared by GameRoom and NinjaRoom; curcharge runs up to maxcharge.
    /// </summary>
    public class SNotice_CoolTurn : SkillEffectNotification
    {// GameRoom과 NinjaRoom에서 쿨타이밍을 공통적으로 계산해야 되는 녀석.
        public long uid;
        public int cardidx;
        public int curcharge;
        public int maxcharge;

        public SNotice_CoolTurn()
        {
            pID = 1000021;
        }
    }

    //관통데미지 EffectNotification
    public class SNotice_TakeDamageByPass : SkillEffectNotification
    {
        public long who;
        public int dmg;
        public int prev_hp;
        public int post_hp;

        /// <summary>
        /// passcnt counts pass-through hits.
        /// </summary>
        public int passcnt;
        public SNotice_TakeDamageByPass()
        {
            pID = 1000039;
        }

    }

    //포모사요새 고유능력 노티
    public class SNotice_SEN_Defend_StatDN : SkillEffectNotification
    {
        public SNotice_SEN_Defend_StatDN()
        {
            pID = 1000044;
        }

    }


    //동남풍 가시화를 위한 알림?
    public class SNotice_SEN_FortressBuff_Add_Dice : SkillEffectNotification
    {
        public int remain;
        public SNotice_SEN_FortressBuff_Add_Dice()
        {
            pID = 1000050;
        }
    }

    //SBG : 확률 배치
    public class SNotice_SEN_SetHP_E_Lightning : SkillEffectNotification
    {
        public int tileidx;
        public SNotice_SEN_SetHP_E_Lightning()
        {
            pID = 1000052;
        }
    }

    //LW 한풍 강제 출격
    public class SNotice_SEN_ForcedBattle : SkillEffectNotification
    {
        public SNotice_SEN_ForcedBattle()
        {
            pID = 1000053;
        }
    }

    // 서바이벌 오브 네이션즈 :: 전쟁 책임자
    public class SNotice_SEN_EquipTurnInfo : SkillEffectNotification
    {
        public int curturn;
        public int maxturn;
        public SNotice_SEN_EquipTurnInfo()
        {
            pID = 1000054;
        }
    }

    //LW : 선제적 이동
    public class SNotice_SEN_Debuff_Reversed_MoveDice : SkillEffectNotification
    {
        public int remain;
        public SNotice_SEN_Debuff_Reversed_MoveDice()
        {
            pID = 1000055;
        }
    }

    //LW : 선제적 이동
    public class SNotice_SEN_Trap_Steal : SkillEffectNotification
    {//캡틴에서 트랩을 강탈당한 케이스.
        public long pre_owner;
        public long steal_owner;
        public SNotice_SEN_Trap_Steal()
        {
            pID = 1000056;
        }

    }

    //LW: 실버함대 2레벨 (캡틴)
    public class SNotice_SEN_Charge_CoolTrun_Captian : SkillEffectNotification
    {
        public int cardidx;
        public int amount;
        public int pre_v;
        public int post_v;
        public SNotice_SEN_Charge_CoolTrun_Captian()
        {
            pID = 1000057;
        }
    }

    //LW: 실버함대 2레벨 (쉽)
    public class SNotice_SEN_Charge_CoolTrun_Ship : SkillEffectNotification
    {
        public int cardidx;
        public int amount;
        public int pre_v;
        public int post_v;
        public SNotice_SEN_Charge_CoolTrun_Ship()
        {
            pID = 1000058;
        }
    }

    //LW: 십자군 원정
    public class SNotice_SEN_Remove_All_Installed : SkillEffectNotification
    {
        //skill기준이다.caster..
        public List<long> targets = new List<long>();
        public SNotice_SEN_Remove_All_Installed()
        {
            pID = 1000059;
        }

    }

    //LW: 이상, 습관, 건강
    public class SNotice_SEN_Debuff_MoveDice_AtEmenyPos : SkillEffectNotification
    {
        /// <summary>
        /// isHit tells whether the debuff actually landed.
        /// </summary>
        public bool isHit;
        public SNotice_SEN_Debuff_MoveDice_AtEmenyPos()
        {
            pID = 1000060;
        }

    }
    
    //LW: 작전
    public class SNotice_SEN_CombatBuff_Avoid_CaptainBattle : SkillEffectNotification
    {
        public SNotice_SEN_CombatBuff_Avoid_CaptainBattle()
        {
            pID = 1000061;
        }

    }

    //핸드랄 : 무질서
    public class SNotice_SEN_WarpEnemyToRanRangePos : SkillEffectNotification
    {
        public long who;
        public int fromtile;
        public int totile;
        /// <summary>
        /// Same kick rule as the 1000028 notice, so bKick may be false.
        /// </summary>
        public bool bKick; //어몽어스인원 체크일 때 추방 못 시킬 수도 있다. 어몽어스 체크 할 수도.
        public SNotice_SEN_WarpEnemyToRanRangePos()
        {
            pID = 1000062;
        }
    }

    public class SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos : SkillEffectNotification
    {
        public int fort_dmg;
        public int prev_hp;
        public int post_hp;
        public int fortidx;
        public long who;
        public SNotice_SEN_TakeDamageBYWarpEnemyToRanRangePos()
        {
            pID = 1000063;
        }
    }

    //LW, 손오공, '동'방향
    public class SNotice_SEN_WuKong_Direction : SkillEffectNotification
    {
        public SNotice_SEN_WuKong_Direction()
        {
            pID = 1000072;
        }
    }

    //LW, 손오공, 카드 CANAGE
    public class SNotice_SEN_WuKong_Canage_CrewCard : SkillEffectNotification
    {
        /// <summary>
        /// Replaces the crew card in slotidx with newCardidx at level lv.
        /// </summary>
        public int newCardidx;
        public int slotidx;
        public long sidx;
        public int lv;

        public SNotice_SEN_WuKong_Canage_CrewCard()
        {
            pID = 1000074;
        }
    }
    


    //Dynamic TileBase Trap
    //Create -> TileLand / Move ItemEffect / Remove -> 
    //지정된 turnCount 동안 유지
    //생성하면 바로 SO 생성
    //지정된 turnCount가 지나가면 고유 효과 발동, SO를 없앰
    //while 지나가는 턴마다, SO가 tileBase_NT를 보냄
    //거의 비슷한 구조의 SO가 적어도 5개 더 생긴다. (닌자, 소녀, 아주르, 싱, 이자)
    //지나는 턴마다 SO를 내보내는 TileBase_NT를 따로 분리하자
    //Create_SEN, Move_SEN 은 다 따로

    public class SNotice_SEN_Ninja_Create : SkillEffectNotification
    {
        /// <summary>
        /// Tile trap entity: created on a tile, moves each turn, and is removed after its set turn
        /// count.
        /// </summary>
        public int tileidx;

        public SNotice_SEN_Ninja_Create()
        {
            pID = 1000067;
        }
    }

    public class SNotice_SEN_Ninja_Remove : SkillEffectNotification
    {
        public int tileidx;

        public SNotice_SEN_Ninja_Remove()
        {
            pID = 1000068;
        }
    }

    public class SNotice_SEN_Ninja_Move : SkillEffectNotification
    {
        public int tileidx;
        /// <summary>
        /// Sub-notices caused on the tiles crossed during this move.
        /// </summary>
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();

        public SNotice_SEN_Ninja_Move()
        {
            pID = 1000069;
        }
    }

    public class SNotice_SEN_Ninja_Occured_RemoveTrap : SkillEffectNotification
    {
        public int tileidx;

        public SNotice_SEN_Ninja_Occured_RemoveTrap()
        {
            pID = 1000070;
        }
    }

    public class SNotice_SEN_Ninja_Occured_StatDown : SkillEffectNotification
    {
        public int tileidx;

        public SNotice_SEN_Ninja_Occured_StatDown()
        {
            pID = 1000071;
        }
    }

    //for LW : 위거
    public class SNotice_SEN_GuanYu_MoveToEnemy : SkillEffectNotification
    {
        public long who;
        public int fromtile;
        public int totile;

        public SNotice_SEN_GuanYu_MoveToEnemy()
        {
            pID = 1000077;
        }

    }

}
