namespace DLL_Common.Protocol.GameRoom
{
    //굴리기를 명령
    //공격자의 요청에 의해 오는 노티 대부분
    //트랩도 해당비슷함, but 방어자가 트랩밟는 것도 포함
    //방어자는 트랩 없애려고 할 수도 있으니까 ㅋㅋ
    //owner = 방어자, rolldicer = 공격자
    public class Notice_RollCombatDiceForCaptainCombat : Notice_RollCombatDiceForSomeone
    {

    }
}
