/*
 * Holds one sale listing as sent between client and server in JSON: core fields marked required
 * for DataAnnotations validation, optional vehicle and property attributes, ownership and sharing
 * ids, images, listing timestamps and payment state. The constructor gives every string and the
 * image array a non-null starting value, so a new instance serializes without nulls.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace RalmeMex
{
    public class ListingDefinition
    {
        public long PKID { get; set; }
        /// <summary>
        /// RequiredAttribute only rejects null or empty strings, so on this long it always passes;
        /// an unset section shows instead as the constructor's -1.
        /// </summary>
        [Required]
        public long SectionId { get; set; }
        [Required]
        public long CategoryId { get; set; }
        [Required]
        public string Title { get; set; }
        [Required]
        public string Description { get; set; }
        [Required]
        public double Price { get; set; }
        public EPriceLabel PriceLabel { get; set; }
        [Required]
        public string ContactTel { get; set; }
        [Required]
        public ItemCondition Condition { get; set; }
        public string UserRef { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        /// <summary>
        /// These integer attributes start at -1 in the constructor rather than 0, which keeps an
        /// untouched field apart from a real zero.
        /// </summary>
        public int Fuel { get; set; }
        public int Transmission { get; set; }
        public int Doors { get; set; }
        public int Imported { get; set; }
        public int RegYear { get; set; }
        public int EngineSize { get; set; }
        public int Mileage { get; set; }
        public int PropertyType { get; set; }
        public int Pool { get; set; }
        public int GardenOrYard { get; set; }
        public int FinishLevel { get; set; }
        public int Bedrooms { get; set; }
        [Required]
        public long LocalityId { get; set; }

        public long CompanyProfileId { get; set; }
        public long AssignedUserOrGroupId { get; set; }
        
        [JsonIgnore]//Do not include this when client sends listing to the server
        public int UniqueId { get; set; }
        
        public int Views { get; set; }
        /// <summary>
        /// Jagged array: each inner array is one group of Image entries; it starts as an empty
        /// outer array, not null.
        /// </summary>
        public Image[][] Images { get; set; }

        /// <summary>
        /// Timestamps are kept as strings and start empty.
        /// </summary>
        public string FirstListedUTC { get; set; }
        public string RelistedUTC { get; set; }
        public EPaymentAuth PaymentAuth { get; set; }
        public bool AwaitingOwnerApproval { get; set; }

        public EDMPaidListingType PaidListingType { get; set; }

        public ListingDefinition()
        {
            SectionId = -1;
            CategoryId = -1;
            Title = "";
            Description = "";
            Price = 0;
            PriceLabel = EPriceLabel.None;
            ContactTel = "";
            UserRef = "";
            VehicleMake = "";
            VehicleModel = "";
            Fuel = -1;
            Transmission = -1;
            Doors = -1;
            Imported = -1;
            RegYear = -1;
            EngineSize = -1;
            Mileage = -1;
            PropertyType = -1;
            Pool = -1;
            GardenOrYard = -1;
            FinishLevel = -1;
            Bedrooms = -1;
            LocalityId = -1;
            // Taking Ticks modulo int.MaxValue keeps the result between 0 and 2147483646, so the
            // cast to int cannot overflow; the value depends only on the clock at construction
            // time.
            UniqueId = (int)(DateTime.Now.Ticks % int.MaxValue);
            Views = 0;
            Images = new Image[0][];
            FirstListedUTC = "";
            RelistedUTC = "";
            CompanyProfileId = 0;
            AssignedUserOrGroupId = 0;
            PaymentAuth = EPaymentAuth.Undefined;
            AwaitingOwnerApproval = false;
            PaidListingType = EDMPaidListingType.Undefined;
        }
    }
}
