namespace TelnoTor.Mobile.MelleMex.Models
{
    /// <summary>
    /// What a job still lacks before it can be cleared: a completion form or signature, and the
    /// consumption of all its parts.
    /// </summary>
    public class ClearedStatusModel
    {
        public bool HasCocOrSignature { get; set; }

        public bool AllJobPartsAreConsumed { get; set; }

        public bool IsAllCleared => HasCocOrSignature && AllJobPartsAreConsumed;
    }
}
