/*
 * Two shapes of a destination: the public model, with typed valid actions and type, and an
 * internal response model whose fields match but holds those two as strings.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    public class Destination
    {
        public string DestinationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string AccountName { get; set; }

        public Uri Logo { get; set; }

        /// <summary>
        /// This factor pairs with Logo, just as BannerLogoScaleFactor pairs with BannerLogo; it is
        /// unsigned, so it is never negative.
        /// </summary>
        public uint LogoScaleFactor { get; set; }

        public Uri BannerLogo { get; set; }

        public uint BannerLogoScaleFactor { get; set; }

        public List<DestinationAction> ValidActions { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        public DestinationType DestinationType { get; set; }

        /// <summary>
        /// This holds the type as a string alongside the typed DestinationType.
        /// </summary>
        public string DestinationTypeRawValue { get; set; }
    }

    /// <summary>
    /// This model is internal to the assembly; ValidActions and DestinationType arrive here as
    /// plain strings, not as the public model's types.
    /// </summary>
    internal class DestinationResponseModel
    {
        public string DestinationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string AccountName { get; set; }

        public Uri Logo { get; set; }

        public uint LogoScaleFactor { get; set; }

        public Uri BannerLogo { get; set; }

        public uint BannerLogoScaleFactor { get; set; }

        public List<string> ValidActions { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        public string DestinationType { get; set; }
    }
}
