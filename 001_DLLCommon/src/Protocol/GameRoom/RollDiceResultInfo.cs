namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// 주사위값을 뽑았을 때 "RollDiceResultInfo"이 인터페이스를 구현해여만 하도록 강제
    /// </summary>
    public interface RollDiceResultInfo
    {
        /// <summary>
        /// ComputeDiceResult값을 결과로 얻음
        /// </summary>
        int ResultNo { get; }

        /// <summary>
        /// 서버에서 주사위를 돌린 순서
        /// </summary>
        int mdidx { get; set; }
    }
}
