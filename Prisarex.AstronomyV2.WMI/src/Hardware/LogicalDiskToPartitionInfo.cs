namespace Prisarex.AstronomyV2.WMI.Hardware
{
    /// <summary>
    /// holds the logical disk to partitions relationship
    /// </summary>
    public class LogicalDiskToPartitionInfo
    {
        /// <summary>
        /// Gets or sets the antecedent.
        /// </summary>
        /// <value>
        /// The antecedent.
        /// </value>
        public string Antecedent { get; set; }

        /// <summary>
        /// Gets or sets the dependent.
        /// </summary>
        /// <value>
        /// The dependent.
        /// </value>
        public string Dependent { get; set; }
    }
}
