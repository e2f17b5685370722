namespace SOLRATIA.Crypt
{
    /// <summary>
    /// Enumeration of identifier types in certificate (IK, BN)
    /// </summary>
    public enum IdentifierTypes
    {
        /// <summary>
        /// Listing order fixes the values: BN is 0 and IK is 1.
        /// </summary>
        BN,
        IK
    }
}
