namespace MilaTix.BimCore.Models.Parameters
{
    /// <summary>
    /// The stored key of a parameter in a saved tree configuration, "Name-Source--1-Id".
    /// </summary>
    public class ParamInfoUidDto
    {
        public string Uid { get; set; }

        public static ParamInfoUidDto Create(string uid)
        {
            return new ParamInfoUidDto { Uid = uid };
        }
    }
}
