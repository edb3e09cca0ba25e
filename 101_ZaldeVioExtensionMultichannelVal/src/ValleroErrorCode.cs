namespace ZaldeVio.Extension.Multichannel.Vallero
{
    /// <summary>
    /// Shared error codes for every request in the platform. The underlying type is int. Only
    /// NoError is positive, and every failure is negative, so a caller can tell success from
    /// failure by sign alone. The ErrorDetails attribute holds the text that is shown or logged.
    /// Members without that attribute carry no text, and an attribute lookup on them finds none.
    /// The numbers are grouped in bands by area, and they are not in numeric order in the file, so
    /// check the whole enum before picking a new value.
    /// </summary>
    public enum ValleroErrorCode
    {
        /// <summary>
        /// Zero is default(ValleroErrorCode), which is what an unassigned field or a fresh result
        /// object holds. Keeping it apart from NoError means a result that nobody set is never read
        /// as success.
        /// </summary>
        [ErrorDetails("Not set", "")]
        Undefined = 0,

        /// <summary>
        /// This is the only positive value and the only success code. Anything that tests for
        /// success should compare against this member, not against zero.
        /// </summary>
        [ErrorDetails("Success", "")]
        NoError = 1,

        /// <summary>
        /// This code sits outside both the -100 to -900 band and the -1000 band, so adding codes to
        /// either band does not touch it.
        /// </summary>
        [ErrorDetails("Error to insert data in Cache", "")]
        InsertDataInCacheError = -50,

        #region Exceptional CTMS error codes

        /// <summary>
        /// Invalid User Name - Non zero status code 
        /// </summary>        
        [ErrorDetails("Invalid User Name", "")]
        Woi24InvalidUserName = -100,

        /// <summary>
        /// Invalid Address Type - Non zero status code 
        /// </summary>        
        [ErrorDetails("Invalid Address Type", "")]
        Woi24InvalidAddressType = -201,

        /// <summary>
        /// Invalid Store Number
        /// </summary>        
        [ErrorDetails("Invalid Store Number", "")]
        Woi24InvalidStoreNumber = -300,

        /// <summary>
        /// Store Is Closed
        /// </summary>        
        [ErrorDetails("Store Is Closed", "")]
        Woi24StoreIsClosed = -301,

        /// <summary>
        /// Error Code "ERROR: Unknown Day Part"
        /// This error code is being thrown when there is no daypart configured for
        /// the store that is processing this order.
        /// </summary>        
        [ErrorDetails("Unknown Day Part", "")]
        Woi24UnknownDaypart = -302,

        /// <summary>
        /// Error Code "ERROR: No Store Returned"
        /// This error code is being thrown when the pickup store number sent 
        /// in the request is not registered in the database
        /// </summary>        
        [ErrorDetails("No Store Returned", "")]
        Woi24NoStoreReturned = -303,

        /// <summary>
        /// Invalid Order Number
        /// </summary>        
        [ErrorDetails("Invalid Order Number", "")]
        Woi24InvalidOrderNumber = -400,

        /// <summary>
        /// Invalid Order
        /// </summary>        
        [ErrorDetails("Invalid Order", "")]
        Woi24InvalidOrder = -500,

        /// <summary>
        /// Item Out of Stock
        /// </summary>        
        [ErrorDetails("Item Out of Stock", "")]
        Woi24ItemOutOfStock = -501,

        /// <summary>
        /// Error Code "ERROR: Product Not Available TOD"
        /// This error code is being thrown when a product in the current order is not available
        /// for the order day part and store selected for the order
        /// </summary>        
        [ErrorDetails("Item Not Available TOD", "")]
        Woi24ItemNotAvailableTOD = -502,

        /// <summary>
        /// Invalid PLU Code
        /// </summary>        
        [ErrorDetails("Invalid PLU Code", "")]
        Woi24ProductInvalidPLUCode = -503,

        /// <summary>
        /// No Delivery Fee Found
        /// </summary>        
        [ErrorDetails("No Delivery Fee Found", "")]
        Woi24NoDeliveryFeeFound = -504,

        /// <summary>
        /// Error Code "ERROR: Order Item Count Is One"
        /// This error code is being thrown when a single loose modifier "OS MODS INTO NEXT ITEM" 
        /// is being sent in the current order i.e. when order items count is 1
        /// </summary>
        [ErrorDetails("Item Count Is One", "")]
        Woi24OrderItemCountIsOne = -505,

        /// <summary>
        /// Error Code "ERROR: ITEM Not Available By Other Reason"
        /// This error code is being thrown when a product in the current order is not available for some other reasons 
        /// apart from "item is OUT OF STOCK" and "item is NOT AVAILABLE FOR THE VALIDATED DAYPART"
        /// </summary>
        [ErrorDetails("Item Not Available By Other Reason", "")]
        WoiItemNotAvailableByOtherReason = -506,

        /// <summary>
        /// Invalid Order Value 
        /// </summary>
        [ErrorDetails("Invalid Order Value", "")]
        Woi24InvalidOrderValue = -507,

        /// <summary>
        /// Invalid Order Source
        /// </summary>
        [ErrorDetails("Invalid Order Source", "")]
        Woi24InvalidOrderSource = -508,

        /// <summary>
        /// Error Code "ERROR:  No Delivery Charge
        /// This error code is being thrown when there is no rule defined for the 
        /// given "Order Value" Amount "for the given DayPart and Market
        /// </summary>
        [ErrorDetails("No Delivery Charge", "")]
        Woi24NoDCRuleApplies = -509,

        /// <summary>
        /// Invalid Market FeedbackTypeID
        /// </summary>        
        [ErrorDetails("Invalid Market FeedbackTypeID", "")]
        Woi24InvalidMarketId = -510,


        /// <summary>
        /// Invalid Tender Type Code
        /// </summary>
        [ErrorDetails("Invalid Tender Type Code", "")]
        Woi24InvalidTenderTypeCode = -511,

        /// <summary>
        /// Invalid Tender Amount
        /// </summary>
        [ErrorDetails("Invalid Tender Amount", "")]
        Woi24InvalidTenderAmount = -512,

        /// <summary>
        /// Invalid Delivery Time
        /// </summary>        
        [ErrorDetails("Invalid Delivery Time", "")]
        Woi24InvalidDeliveryTime = -600,

        /// <summary>
        /// CYVATRA Error
        /// </summary>        
        [ErrorDetails("CYVATRA Error", "")]
        Woi24CYVATRAError = -800,


        /// <summary>
        /// CYVATRA Unknown Error
        /// </summary>        
        [ErrorDetails("CYVATRA Unknown Error", "")]
        Woi24UnknownError = -900,

        #endregion

        #region VALLERO error codes - common

        /// <summary>
        /// This error is generic and will be returned if any unexpected error 
        /// was thrown while processing the request
        /// </summary>
        [ErrorDetails("There was an internal error", "")]
        CommonGenericError = -1000,

        /// <summary>
        /// Indicates that the request is considered invalid since it does 
        /// not match the criteria defined by the specification
        /// </summary>
        [ErrorDetails("Indicates that the request is considered invalid since it does not match the criteria defined by the specification", "")]
        CommonInvalidRequest = -1001,

        /// <summary>
        /// This error is returned if the application is not registered 
        /// for the given application
        /// </summary>
        [ErrorDetails("This error is returned if the application is not registered for the given application", "")]
        SecurityApplicationDenied = -1002,

        /// <summary>
        /// This error is returned if the market is not registered for 
        /// the given application
        /// </summary>
        [ErrorDetails("This error is returned if the market is not registered for the given application", "")]
        CommonMarketDenied = -1003,

        #endregion

        #region VALLERO error codes - customer

        /// <summary>
        /// This error is returned when the customer enters a wrong user 
        /// and/or password
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters a wrong user and/or password", "")]
        CustomerWrongPasswordOrUser = -1004,

        /// <summary>
        /// This error is returned if the authenticated user does not
        /// have permission to access the system
        /// </summary>
        [ErrorDetails("This error is returned if the authenticated user does not have permission to access the system", "")]
        CustomerAccessDenied = -1005,

        /// <summary>
        /// This error is returned when the customer enters a new password that 
        /// does not conforms to the Password restrictions rule.
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters a new password that does not conforms to the Password restrictions rule", "")]
        CustomerInvalidPassword = -1006,

        /// <summary>
        /// This error is returned when the customer enters an invalid 
        /// notification type
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters an invalid notification type", "")]
        CustomerInvalidNotificationType = -1007,

        /// <summary>
        /// This error is returned when the customer enters an invalid 
        /// notification type
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters an invalid notification type", "")]
        IvalidNotificationPlatform = -1008,

        /// <summary>
        /// This error is returned when the customer enters an invalid 
        /// Mobile Phone Number
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters an invalid Mobile Phone Number", "")]
        CustomerInvalidMobileNumber = -1009,

        /// <summary>
        /// This error is returned when the customer enters an invalid
        /// Email address
        /// </summary>
        [ErrorDetails("This error is returned when the customer enters an invalid Email address", "")]
        CustomerInvalidEmailAddress = -1010,

        /// <summary>
        /// This error is returned if the customer is not registered 
        /// in the system
        /// </summary>
        [ErrorDetails("This error is returned if the customer is not registered in the system", "")]
        CustomerUserDoesNotExists = -1011,

        /// <summary>
        /// This error is returned if the customer must change the
        /// password before he/she can log in to the system
        /// </summary>
        [ErrorDetails("This error is returned if the customer must change the password before he/she can log in to the system", "")]
        CustomerCustomerMustChangePassword = -1012,

        /// <summary>
        /// The order codes from here on share the -1000 band with the customer and product codes.
        /// The number does not show the area, so use the member name for that.
        /// </summary>
        [ErrorDetails("This error is returned when the given order has not been validated successfully", "")]
        OrderInvalid = -1013,

        /// <summary>
        /// This is the order-level counterpart of ProductHasMissingChoices (-1026). Each has its
        /// own number, so callers can tell at which level the check failed.
        /// </summary>
        [ErrorDetails("This error is returned if the order has missing choices", "")]
        OrderMissingChoices = -1014,

        /// <summary>
        /// This is the order-level counterpart of ProductHasInvalidCustomizations (-1027).
        /// </summary>
        [ErrorDetails("This error is returned if the order has invalid customizations", "")]
        OrderInvalidCustomizations = -1015,

        /// <summary>
        /// Barcode generation is reported here as an order error, kept apart from the payment
        /// barcode codes in the -6042 area.
        /// </summary>
        [ErrorDetails("This error is returned if the Barcode cannot be generated", "")]
        OrderBarcodeNotGenerated = -1016,

        /// <summary>
        /// This signals an empty result from a category lookup rather than a bad input.
        /// </summary>
        [ErrorDetails("This error is returned when there is no category to be returned", "")]
        ProductCategoryNotFound = -1017,

        /// <summary>
        /// This is returned when an operation that needs a choice product gets some other kind of
        /// product.
        /// </summary>
        [ErrorDetails("This error is returned if the product is not a choice", "")]
        ProductIsNotChoice = -1018,

        /// <summary>
        /// -1020 is not used in this band, so the numbers jump from -1019 to -1021.
        /// </summary>
        [ErrorDetails("This error is returned if the product has no choice solutions", "")]
        ProductHasNoChoiceSolutions = -1019,

        /// <summary>
        /// This covers a failure while fetching the details. It is not the same as the product
        /// being absent, which is ProductNotFound (-1023).
        /// </summary>
        [ErrorDetails("This error is returned if there is a problem during the process of getting the product details", "")]
        ProductUnableRetrieveDetails = -1021,

        /// <summary>
        /// This is an empty result for the customization lookup, not an invalid customization.
        /// </summary>
        [ErrorDetails("This error is returned if the given product has no customization associated", "")]
        ProductHasNoPossibleCustomizations = -1022,

        /// <summary>
        /// This is returned when the filter matched no product at all.
        /// </summary>
        [ErrorDetails("This error is returned if no product is found for the given filter criteria", "")]
        ProductNotFound = -1023,

        /// <summary>
        /// This is returned when an operation that needs a value meal gets a different product
        /// type.
        /// </summary>
        [ErrorDetails("This error is returned if the given product is not a Value Meal", "")]
        ProductIsNotValueMeal = -1024,

        /// <summary>
        /// This is returned for a value meal that exists but has no component list.
        /// </summary>
        [ErrorDetails("This error is returned if the Value Meal has no Components", "")]
        ProductValueMealHasNoComponents = -1025,

        /// <summary>
        /// This is the product-level check, while OrderMissingChoices (-1014) covers the whole
        /// order.
        /// </summary>
        [ErrorDetails("This error is returned if the product has missing choices", "")]
        ProductHasMissingChoices = -1026,

        /// <summary>
        /// This is the product-level check, while OrderInvalidCustomizations (-1015) covers the
        /// whole order.
        /// </summary>
        [ErrorDetails("This error is returned if the product has invalid customizations", "")]
        ProductHasInvalidCustomizations = -1027,

        /// <summary>
        /// This applies to the whole market, not to a single product.
        /// </summary>
        [ErrorDetails("This error is returned if no promotions are registered for the market", "")]
        ProductNoPromotionsFound = -1028,

        /// <summary>
        /// This is reported by market, while RestaurantNotFound (-1303) is for a search that
        /// matched nothing.
        /// </summary>
        [ErrorDetails("This error is returned when there is no restaurant registered for the given Market", "")]
        RestaurantNotRegistered = -1029,

        /// <summary>
        /// The number is out of sequence: -1087 is placed here, next to the restaurant code it
        /// mirrors, and not with its neighbours around -1086 and -1088.
        /// </summary>
        [ErrorDetails("This error is returned when there is no facility registered for the given Market", "")]
        FacilityNotRegistered = -1087,

        /// <summary>
        /// This is looked up by language name.
        /// </summary>
        [ErrorDetails("This error is returned when there is no language registered with the given Name", "")]
        LanguageNotRegistered = -1030,

        /// <summary>
        /// This is for a menuType value that is not recognised.
        /// </summary>
        [ErrorDetails("This error is returned when the given menuType is not vallid", "")]
        MenuTypeNotValid = -1031,

        /// <summary>
        /// This is returned when a user name is already taken, during registration or a rename.
        /// </summary>
        [ErrorDetails("User name already exists", "")]
        CustomerUserNameExists = -1032,

        /// <summary>
        /// This is for an account in the cancelled state, which is not the same as an inactive
        /// account (-1041).
        /// </summary>
        [ErrorDetails("The user has been cancelled", "")]
        CustomerUserIsCancelled = -1033,

        /// <summary>
        /// This concerns the parts of a composite product.
        /// </summary>
        [ErrorDetails("Product has invalid components", "")]
        ProductHasInvalidComponents = -1033,

        /// <summary>
        /// This concerns the chosen options on a product.
        /// </summary>
        [ErrorDetails("Product has invalid choices", "")]
        ProductHasInvalidChoices = -1034,

        /// <summary>
        /// This is the catch-all for a product that fails validation.
        /// </summary>
        [ErrorDetails("Product is invalid", "")]
        ProductIsInvalid = -1035,

        /// <summary>
        /// Outage is temporary and tied to one store. For products that are never sold, see
        /// ProductIsNonSalable (-1089).
        /// </summary>
        [ErrorDetails("Product is temporarily lacking in the store", "")]
        ProductIsOutage = -1036,

        /// <summary>
        /// This is for the application token, not for customer credentials.
        /// </summary>
        [ErrorDetails("This error is returned if the application token for the given application is invalid", "")]
        SecurityInvalidToken = -1037,

        /// <summary>
        /// This is for an order whose store belongs to a market that is not registered.
        /// </summary>
        [ErrorDetails("This error is returned if the order is assigned to a store in a market not registered in the system", "")]
        OrderStoreNotRegistered = -1038,

        /// <summary>
        /// This is for a missing price on one item of the order.
        /// </summary>
        [ErrorDetails("This error is returned when there is no price registered  in the system for an item in the order", "")]
        ProductItemPriceNotRegistered = -1039,

        /// <summary>
        /// This is for missing tax data on one item of the order.
        /// </summary>
        [ErrorDetails("This error is returned when the tax data of an item in not registered in the system", "")]
        OrderTaxDataItemNotRegistered = -1040,

        /// <summary>
        /// This error is returned if the customer trying to login is not active
        /// </summary>
        [ErrorDetails("This error is returned if the customer trying to login is not active", "")]
        CustomerNotActive = -1041,

        /// <summary>
        /// This is for a missing configuration key. Failing to create the folder itself is
        /// InfraCreateFolderError (-1044).
        /// </summary>
        [ErrorDetails("Could not read UploadLogFolder in the app.config file", "")]
        InfraUploadLogFolderConfigNotFound = -1042,

        /// <summary>
        /// Both a null content and an empty content map to this one code.
        /// </summary>
        [ErrorDetails("The content of the file is null or empty", "")]
        InfraFileInvalidContent = -1043,

        /// <summary>
        /// This is a file system failure while creating a directory.
        /// </summary>
        [ErrorDetails("Application could not create the directory", "")]
        InfraCreateFolderError = -1044,

        /// <summary>
        /// This is a file system failure while creating a file.
        /// </summary>
        [ErrorDetails("Application could not create the file", "")]
        InfraCreateFileError = -1045,

        /// <summary>
        /// This is returned when the market given for SMS sending is not valid.
        /// </summary>
        [ErrorDetails("Invalid Market to send sms", "")]
        SMSHelperInvalidMarket = -1046,

        /// <summary>
        /// The market is known, but no SMS implementation is set up for it.
        /// </summary>
        [ErrorDetails("Invalid Implementation for the Market to send sms", "")]
        SMSHelperInvalidImplementationMarket = -1047,

        /// <summary>
        /// This error is returned when the nickname is more than 15 characters
        /// </summary>
        [ErrorDetails("Nick name has more than 15 characters", "")]
        CustomerInvalidNickNameLength = -1048,

        /// <summary>
        /// This error is returned when the customer tried to authenticate successful many times in sequence
        /// </summary>
        [ErrorDetails("Customer is blocked because tried to authentication unsuccessful many times in sequence", "")]
        CustomerBlocked = -1049,

        /// <summary>
        /// The notification codes from -1050 to -1053 cover the recipient, sender, subject and body
        /// in that order.
        /// </summary>
        [ErrorDetails("Notification trying to send a email to a invalid recipient", "")]
        NotificationInvalidEmailTo = -1050,

        /// <summary>
        /// This is for the sender address of an outgoing email.
        /// </summary>
        [ErrorDetails("Notification trying to send a email from a invalid sender", "")]
        NotificationInvalidEmailFrom = -1051,

        /// <summary>
        /// This is for the subject line of an outgoing email.
        /// </summary>
        [ErrorDetails("Notification trying to send a email with a invalid subject", "")]
        NotificationInvalidSubject = -1052,

        /// <summary>
        /// This is for the body of an outgoing email.
        /// </summary>
        [ErrorDetails("Notification trying to send a email with a invalid body", "")]
        NotificationInvalidBody = -1053,

        /// <summary>
        /// This one code covers both a time in the past and a value that cannot be parsed.
        /// </summary>
        [ErrorDetails("Delivery date and time is invalid, it can be either in the past or in invalid format", "")]
        InvalidDeliveryDateTime = -1054,

        /// <summary>
        /// This one code covers a value that cannot be parsed and a value outside the allowed range
        /// at either end.
        /// </summary>
        [ErrorDetails("Time to live is invalid, it can be either an invalid value, too short or too long", "")]
        InvalidTimeToLive = -1055,

        /// <summary>
        /// This is for SMS text that is over the length limit.
        /// </summary>
        [ErrorDetails("Text to be sent is too long", "")]
        SMSTextTooLong = -1056,

        /// <summary>
        /// This is the SMS-path check on the mobile number. Profile validation uses
        /// CustomerInvalidMobileNumber (-1009).
        /// </summary>
        [ErrorDetails("Mobile Phone Number is invalid", "")]
        SMSInvalidMobileNumber = -1057,

        /// <summary>
        /// Both a null content and an empty content map to this one code.
        /// </summary>
        [ErrorDetails("The content is null or empty", "")]
        NotificationInvalidContent = -1058,

        /// <summary>
        /// This is for the UploadLogFolder setting when the notification path saves content to
        /// disk.
        /// </summary>
        [ErrorDetails("The parameter UploadLogFolder used to configure the directory where the content will be saved is not configured.", "")]
        NotificationInvalidConfiguration = -1059,

        /// <summary>
        /// This is returned when the configured directory cannot be used.
        /// </summary>
        [ErrorDetails("Invalid directory", "")]
        NotificationInvalidDirectory = -1060,

        /// <summary>
        /// This is a delivery failure that happens after the message has passed validation.
        /// </summary>
        [ErrorDetails("The application could not send the message", "")]
        NotificationMessageCannotBeSent = -1061,

        /// <summary>
        /// This is returned when no template was found for the message.
        /// </summary>
        [ErrorDetails("The application could not send the message because the message template was not found", "")]
        MessageTemplateNotFound = -1062,

        [ErrorDetails("The application could not read the EmailChangePasswordTemplate file", "")]
        ReadEmailChangePasswordTemplateError = -1062,

        /// <summary>
        /// This is for a missing configuration entry, while a failure to read the template file is
        /// a separate code.
        /// </summary>
        [ErrorDetails("The application could not read the EmailChangePasswordTemplate configuration", "")]
        ChangePasswordTemplateNotFound = -1063,

        /// <summary>
        /// This covers reading the SMS change-password template file.
        /// </summary>
        [ErrorDetails("The application could not read the SMSChangePasswordTemplate file", "")]
        ReadSMSChangePasswordTemplateError = -1064,

        /// <summary>
        /// This covers the configuration entry for the SMS change-password template.
        /// </summary>
        [ErrorDetails("The application could not read the SMSChangePasswordTemplate configuration", "")]
        SMSChangePasswordTemplateNotFound = -1065,

        /// <summary>
        /// This covers reading the email registration template file. -1067 is not used.
        /// </summary>
        [ErrorDetails("The application could not read the EmailRegisterTemplate file", "")]
        ReadEmailRegisterTemplateError = -1066,

        /// <summary>
        /// This covers reading the SMS registration template file.
        /// </summary>
        [ErrorDetails("The application could not read the SMSRegisterTemplate file", "")]
        ReadSMSRegisterTemplateError = -1068,

        /// <summary>
        /// The limit comes from configuration, so the same file size can pass in one deployment and
        /// fail in another.
        /// </summary>
        [ErrorDetails("The log file is bigger than the configuration size", "")]
        LogFileMaxSizeError = -1069,

        /// <summary>
        /// This is a per-item limit taken from the maxQuantityPerItem setting. For the whole order,
        /// see -1071.
        /// </summary>
        [ErrorDetails("The product quantity is bigger than maxQuantityPerItem configuration", "")]
        ProductQuantityError = -1070,

        /// <summary>
        /// This is the whole-order count limit, not the per-item one.
        /// </summary>
        [ErrorDetails("The products are more than permited", "")]
        OrderProductQuantityError = -1071,

        /// <summary>
        /// This is a message lookup that found nothing.
        /// </summary>
        [ErrorDetails("Message not found", "")]
        NotificationMessageNotFound = -1072,

        /// <summary>
        /// This is the notification-path check. The general check is InvalidDeliveryDateTime
        /// (-1054).
        /// </summary>
        [ErrorDetails("Invalid message Delivery Date and Time", "")]
        NotificationInvalidDeliveryDateTime = -1073,

        /// <summary>
        /// This is the notification-path check. The general check is InvalidTimeToLive (-1055).
        /// </summary>
        [ErrorDetails("Invalid message Time to Live", "")]
        NotificationInvalidTimeToLive = -1074,

        /// <summary>
        /// This is returned when one order mixes products from different dayparts.
        /// </summary>
        [ErrorDetails("The order with different daypart products are not permitted", "")]
        ProductDayPartNotPermitted = -1075,

        /// <summary>
        /// This is returned when the order contains items that are sold only in a restricted venue.
        /// </summary>
        [ErrorDetails("The order has items that are sold only in McCafé", "")]
        ProductHasGalveRelItem = -1076,

        /// <summary>
        /// This is for products in the same order whose time windows do not overlap.
        /// </summary>
        [ErrorDetails("The order has products with time restrictions that do not coincide", "")]
        ProductTimeRestrictionDoNotMatch = -1077,

        /// <summary>
        /// This is for a product whose time window does not fit the order's daypart.
        /// </summary>
        [ErrorDetails("The order has product with time restriction that do not fit in with the order day part", "")]
        ProductTimeRestrictionInconsistWithDayPart = -1078,

        /// <summary>
        /// This is the file-size limit on the infrastructure side. It is not the log-file limit
        /// (-1069).
        /// </summary>
        [ErrorDetails("The content of the file size exceeded the maximun file size allowed", "")]
        InfraFileSizeExceeded = -1079,

        /// <summary>
        /// This is returned when the product has time restrictions at all.
        /// </summary>
        [ErrorDetails("The product has time restrictions", "")]
        ProductHasTimeRestrictions = -1080,

        /// <summary>
        /// This is the customer-side check on the user name. The -100 band has its own code for the
        /// same kind of case.
        /// </summary>
        [ErrorDetails("Invalid user name", "")]
        CustomerInvalidUserName = -1081,

        /// <summary>
        /// This is returned when the client application version is not authorised.
        /// </summary>
        [ErrorDetails("Unauthorized application version", "")]
        InfraUnauthorizedApplicationVersion = -1082,

        /// <summary>
        /// This is returned when a new password repeats one that was used before.
        /// </summary>
        [ErrorDetails("Unauthorized reuse of password", "")]
        CustomerInvalidPasswordReuse = -1083,

        /// <summary>
        /// This compares the product against items already in the sale, while -1077 compares
        /// products within the order.
        /// </summary>
        [ErrorDetails("The product has time restrictions that do not coincide with previous items in the sale", "")]
        ProductTimeRestrictionDoNotMatchWPreviousItems = -1084,

        /// <summary>
        /// This applies only during a password change. The login failure is
        /// CustomerWrongPasswordOrUser (-1004).
        /// </summary>
        [ErrorDetails("Wrong customer password for password change", "")]
        CustomerWrongPasswordForPasswordChange = -1085,

        /// <summary>
        /// This is returned when a "light" modifier is applied to a product that does not accept
        /// it.
        /// </summary>
        [ErrorDetails("This product does not accept light modifier", "")]
        ProductDoesNotAcceptLight = -1086,

        /// <summary>
        /// This is for nickname content. Nickname length has its own code, -1048.
        /// </summary>
        [ErrorDetails("Invalid nickname", "")]
        CustomerInvalidNickName = -1088,

        /// <summary>
        /// Non-salable is a fixed property of the product, unlike ProductIsOutage (-1036), which is
        /// temporary.
        /// </summary>
        [ErrorDetails("Product is non salable", "")]
        ProductIsNonSalable = -1089,

        /// <summary>
        /// The grill quantity limits come from configuration.
        /// </summary>
        [ErrorDetails("Grill quantity is beyong the limits permitted configured", "")]
        GrillQtyInvalid = -1090,

        /// <summary>
        /// Compare CustomerNotActive (-1041) and CustomerIsActive (-1094): each is a separate code.
        /// </summary>
        [ErrorDetails("Customer has not been activated", "")]
        CustomerIsNotActivated = -1091,

        /// <summary>
        /// This is returned when the order total is below the minimum value.
        /// </summary>
        [ErrorDetails("Order does not reach minimum value", "")]
        OrderDoesNotReachMinimumValue = -1092,

        /// <summary>
        /// This is for a delivery charge that is not valid.
        /// </summary>
        [ErrorDetails("Invalid delivery charge", "")]
        OrderInvalidDeliveryCharge = -1093,

        /// <summary>
        /// This is returned when activation is requested for an account that is already active.
        /// </summary>
        [ErrorDetails("Customer account is already active", "")]
        CustomerIsActive = -1094,

        /// <summary>
        /// This is returned when the given orderNumber matched no order.
        /// </summary>
        [ErrorDetails("The orderNumber is not found", "")]
        OrderNumberIsNotFound = -1095,

        /// <summary>
        /// This blocks an operation while the customer still has open orders.
        /// </summary>
        [ErrorDetails("Customer has open Orders", "")]
        CustomerHasOpenOrders = -1096,

        /// <summary>
        /// This is returned when the product has promotion restrictions.
        /// </summary>
        [ErrorDetails("The product has promotion restrictions", "")]
        ProductHasPromotionRestrictions = -1097,

        /// <summary>
        /// This is returned when the customer changed the user name and the account is still
        /// inactive.
        /// </summary>
        [ErrorDetails("Customer has changed its user name and it is still inactive", "")]
        CustomerHasUserNameChanged = -1098,

        /// <summary>
        /// This is returned until the customer accepts the privacy policy.
        /// </summary>
        [ErrorDetails("Customer must accept privacy policy", "")]
        CustomerMustAcceptPrivacyPolicy = -1099,

        /// <summary>
        /// -1101 and -1102 are not used after this code.
        /// </summary>
        [ErrorDetails("Customer must accept Terms Of Use.", "")]
        CustomerMustAcceptTermsOfUse = -1100,

        /// <summary>
        /// This mirrors Woi24NoDCRuleApplies (-509) in the -1000 band.
        /// </summary>
        [ErrorDetails("No delivery charge rule applies", "")]
        OrderNoDeliveryChargeRuleApplies = -1103,

        /// <summary>
        /// This is for a tender type that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Tender Type", "")]
        InvalidTenderType = -1104,

        /// <summary>
        /// This is for a tender amount that is not valid.
        /// </summary>
        [ErrorDetails("Invalid tender amount", "")]
        InvalidTenderAmount = -1105,

        /// <summary>
        /// This is for an order with no items. -1106 and -1108 are not used around it.
        /// </summary>
        [ErrorDetails("Order is empty", "")]
        OrderIsEmpty = -1107,

        /// <summary>
        /// This is for an order value that is not valid.
        /// </summary>
        [ErrorDetails("Invalid order value", "")]
        OrderInvalidOrderValue = -1109,

        /// <summary>
        /// This is returned for a cashless order that has no authorization.
        /// </summary>
        [ErrorDetails("Missing Cashless Authorization", "")]
        MissingCashlessAuthorization = -1110,

        /// <summary>
        /// This is for a promotion quantity that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Promo Quantity", "")]
        OrderInvalidPromoQuantity = -1111,

        /// <summary>
        /// This is returned when the order carries no store that could be resolved.
        /// </summary>
        [ErrorDetails("The application did not found the store in the Order", "")]
        StoreNotFoundInOrder = -1112,

        /// <summary>
        /// This is a timeout during the check-in process.
        /// </summary>
        [ErrorDetails("A timeout occurred during the Check In process", "")]
        OrderCheckinTimeout = -1113,

        /// <summary>
        /// This is raised during validation. The -1612 to -1614 codes grade how large orders are
        /// handled.
        /// </summary>
        [ErrorDetails("Large Order has been detected during its validation", "")]
        OrderRuleIsLarge = -1114,

        /// <summary>
        /// The codes from -1115 to -1120 are not used before this one.
        /// </summary>
        [ErrorDetails("Store is closed", "")]
        StoreIsClosed = -1121,

        /// <summary>
        /// This is for a coupon quantity that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Coupon Quantity", "")]
        InvalidCouponQuantity = -1122,

        /// <summary>
        /// This one code covers both an invalid customer origin and an invalid order source.
        /// </summary>
        [ErrorDetails("Invalid Customer Origin or Invalid Order Source", "")]
        InvalidExternalChannel = -1123,

        /// <summary>
        /// This is returned when a delivery charge read from the database is not configured for the
        /// store.
        /// </summary>
        [ErrorDetails("This error is returned when the configured delivery charge is not found in the store", "")]
        DCFromDBIsNotInTheStore = -1124,

        /// <summary>
        /// This fails when the product itself, or any of its children, has no price.
        /// </summary>
        [ErrorDetails("This error is returned when the product or one of its child has no configured price in db", "")]
        NoPriceConfiguredForProductOrChild = -1125,

        /// <summary>
        /// This is for a store area that is closed, while StoreIsClosed (-1121) covers the whole
        /// store.
        /// </summary>
        [ErrorDetails("Store area is closed", "")]
        StoreAreaIsClosed = -1126,

        /// <summary>
        /// This is for a store area that is not valid.
        /// </summary>
        [ErrorDetails("Store area is invalid", "")]
        StoreAreaIsInvalid = -1127,

        /// <summary>
        /// This is for a cryptographic algorithm that is not valid.
        /// </summary>
        [ErrorDetails("Invalid cryptographic algorithm", "")]
        InvalidCryptoAlgorithm = -1128,

        /// <summary>
        /// This is for a cryptographic key that is not valid.
        /// </summary>
        [ErrorDetails("Invalid cryptographic key", "")]
        InvalidCryptoKey = -1129,

        /// <summary>
        /// This is for a POD that is not recognised.
        /// </summary>
        [ErrorDetails("POD is invalid", "")]
        UnknownPOD = -1130,

        /// <summary>
        /// The address codes start at -1200. -1202 is not used.
        /// </summary>
        [ErrorDetails("Invalid Address", "")]
        InvalidAddress = -1200,

        /// <summary>
        /// This mirrors Woi24InvalidAddressType (-201) in the -1000 band.
        /// </summary>
        [ErrorDetails("Invalid Address Type", "")]
        InvalidAddressType = -1201,

        /// <summary>
        /// This is returned when a change would break the default-address rule.
        /// </summary>
        [ErrorDetails("A violation of the default address policy was attempted", "")]
        AddressDefaultViolation = -1203,

        /// <summary>
        /// This is returned when the address type does not exist for this customer.
        /// </summary>
        [ErrorDetails("AddressType does not exist for the customer", "")]
        AddressTypeNotExists = -1204,

        /// <summary>
        /// This is returned when the address type is already registered.
        /// </summary>
        [ErrorDetails("Address Type already registered", "")]
        AddressExistsViolation = -1205,

        /// <summary>
        /// This one code covers both a missing order source and an invalid one.
        /// </summary>
        [ErrorDetails("Order source not informed or invalid", "")]
        OrderSrcNotInformedOrInvalid = -1206,

        /// <summary>
        /// The favourite codes run from -1210 to -1215.
        /// </summary>
        [ErrorDetails("Invalid Favorite Data", "")]
        InvalidFavorite = -1210,

        /// <summary>
        /// This is for a favourite type that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Favorite Type", "")]
        InvalidFavoriteType = -1211,

        /// <summary>
        /// This is for a favourite name that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Favorite Name", "")]
        InvalidFavoriteName = -1212,

        /// <summary>
        /// Favourite names must be unique, and a duplicate name fails here.
        /// </summary>
        [ErrorDetails("Favorite Name already registered", "")]
        FavoriteExistsViolation = -1213,

        /// <summary>
        /// This is returned when the favourite is not registered.
        /// </summary>
        [ErrorDetails("Favorite had not been registered", "")]
        FavoriteDoesNotExistsViolation = -1214,

        /// <summary>
        /// The maximum number of favourite elements is enforced elsewhere, and exceeding it fails
        /// here.
        /// </summary>
        [ErrorDetails("Number of Favorite Elements exceeded the maximum permitted", "")]
        FavoriteMaxElementsError = -1215,

        /// <summary>
        /// The location codes run from -1216 to -1220, in the same pattern as the favourite codes.
        /// </summary>
        [ErrorDetails("Invalid Location Data", "")]
        InvalidLocation = -1216,

        /// <summary>
        /// This is for a location name that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Location Name", "")]
        InvalidLocationName = -1217,

        /// <summary>
        /// Location names must be unique, and a duplicate name fails here.
        /// </summary>
        [ErrorDetails("Location already registered", "")]
        LocationNameExistsViolation = -1218,

        /// <summary>
        /// This is returned when the location is not registered.
        /// </summary>
        [ErrorDetails("Location had not been registered", "")]
        LocationDoesNotExistsViolation = -1219,

        /// <summary>
        /// This is returned when the number of locations exceeds the maximum.
        /// </summary>
        [ErrorDetails("Number of Locations exceeded the maximum permitted", "")]
        LocationMaxElementsError = -1220,

        /// <summary>
        /// This is returned when the customer cannot be activated.
        /// </summary>
        [ErrorDetails("This error is returned if is not possible to activate the customer", "")]
        CustomerActivationNotPossible = -1221,

        /// <summary>
        /// This is for recent order data that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Recent Order Data", "")]
        InvalidRecentOrder = -1222,

        /// <summary>
        /// This is for a recent order name that is not valid.
        /// </summary>
        [ErrorDetails("Invalid Recent Order Name", "")]
        InvalidRecentOrderName = -1223,

        /// <summary>
        /// This is the phone check for an address, not for the customer profile.
        /// </summary>
        [ErrorDetails("The phone number given for the address is invalid", "")]
        AddressInvalidPhoneNumber = -1299,

        /// <summary>
        /// This mirrors Woi24InvalidStoreNumber (-300), offset by -1000.
        /// </summary>
        [ErrorDetails("Invalid Store Number", "")]
        InvalidStoreNumber = -1300,

        /// <summary>
        /// This mirrors Woi24UnknownDaypart (-302), offset by -1000.
        /// </summary>
        [ErrorDetails("Unknowns daypart in store", "")]
        UnknownDaypart = -1302,

        /// <summary>
        /// This is for a search that matched no restaurant.
        /// </summary>
        [ErrorDetails("No restaurant was found for the given criteria", "")]
        RestaurantNotFound = -1303,

        /// <summary>
        /// This is returned when the customer is blacklisted.
        /// </summary>
        [ErrorDetails("Customer is blacklisted", "")]
        CustomerIsBlacklisted = -1304,

        /// <summary>
        /// The store's limit on advance orders has been reached.
        /// </summary>
        [ErrorDetails("Advance order limit of the store breached", "")]
        AdvanceOrderLimitExceeded = -1305,

        /// <summary>
        /// This is a generic failure while setting a restaurant's special message.
        /// </summary>
        [ErrorDetails("Generic error setting special message for a restaurant", "")]
        RestaurantSpecialMessageGenericError = -1306,

        /// <summary>
        /// This mirrors Woi24InvalidDeliveryTime (-600), offset by -1000.
        /// </summary>
        [ErrorDetails("Invalid Delivery Time", "")]
        InvalidDeliveryTime = -1600,

        /// <summary>
        /// This is for a per-order product quantity that is not valid.
        /// </summary>
        [ErrorDetails("Invalid product quantity per order", "")]
        InvalidProductQuantityPerOrder = -1601,

        /// <summary>
        /// The temporary-order codes run from -1602 to -1605.
        /// </summary>
        [ErrorDetails("Temporary order doesn't exist", "")]
        TemporaryOrderDoesntExist = -1602,

        /// <summary>
        /// This is returned when the payment resolution is already set to a different value.
        /// </summary>
        [ErrorDetails("Temporary order's payment is already resolved with a different resolution", "")]
        DifferentPaymentResolution = -1603,

        /// <summary>
        /// The message names the entry point to use for cashless orders.
        /// </summary>
        [ErrorDetails("Temporary order is cashless, SetCashlessPaymentResolution should be used", "")]
        TemporaryOrderIsCashless = -1604,

        /// <summary>
        /// The message names the entry point to use for orders that are not cashless.
        /// </summary>
        [ErrorDetails("Temporary order is not cashless, ConfirmOrder should be used", "")]
        TemporaryOrderIsNotCashless = -1605,

        /// <summary>
        /// Zero fails here as well, not only negative totals.
        /// </summary>
        [ErrorDetails("The totalized order has a total value less than or equal to zero", "")]
        NegativeOrderValue = -1606,

        /// <summary>
        /// This is returned when the order exceeds the tender type's maximum order value.
        /// </summary>
        [ErrorDetails("Order is over tender type's maximum order value", "")]
        TenderTypeMaximumOrderValue = -1607,

        /// <summary>
        /// This is returned when the order is below the tender type's minimum order value.
        /// </summary>
        [ErrorDetails("Order does not reach tender type's minimum order value", "")]
        TenderTypeMinimumOrderValue = -1608,

        /// <summary>
        /// This is returned when the deliver-early option was removed.
        /// </summary>
        [ErrorDetails("Deliver Early Option removed", "")]
        DeliverEarlyOptionRemoved = -1609,

        /// <summary>
        /// This is returned when the deliver-later option was removed.
        /// </summary>
        [ErrorDetails("Deliver Later Option removed", "")]
        DeliverLaterOptionRemoved = -1610,

        /// <summary>
        /// This is returned when deliver-early is disabled for the product.
        /// </summary>
        [ErrorDetails("Deliver Early Option is disabled for the product", "")]
        DeliverEarlyOptionIsNotEnabled = -1611,

        /// <summary>
        /// The codes from -1612 to -1614 rise in severity: notify, then alert with call-centre
        /// confirmation, then reject.
        /// </summary>
        [ErrorDetails("Large order notification", "")]
        LargeOrderNotification = -1612,

        /// <summary>
        /// This level needs confirmation from the call centre.
        /// </summary>
        [ErrorDetails("Large order alert with call center confirmation needed", "")]
        LargeOrderAlert = -1613,

        /// <summary>
        /// This level rejects the order outright.
        /// </summary>
        [ErrorDetails("Large order maximum threshold rejection", "")]
        LargeOrderRejection = -1614,

        /// <summary>
        /// The codes from -1615 to -1619 cover sending orders to FOE.
        /// </summary>
        [ErrorDetails("FoeIntegrationService timeout while sending order to FOE", "")]
        OrderSendTimeOut = -1615,

        /// <summary>
        /// This is returned when the POS cannot be reached during the send.
        /// </summary>
        [ErrorDetails("NewPOS is unreachable while FoeIntegrationService is sending the order", "")]
        OrderSendPosDown = -1616,

        /// <summary>
        /// This is an exception raised during the send.
        /// </summary>
        [ErrorDetails("Exception while FoeIntegrationService is sending the order", "")]
        OrderSendException = -1617,

        /// <summary>
        /// This guards against a send running at the same time as another send of the same order.
        /// </summary>
        [ErrorDetails("This error is returned whenever the system is trying to send an order to FOE that sending is already in progress", "")]
        SendOrderToFoeAlreadyInProgress = -1618,

        /// <summary>
        /// This is returned when the order has already been sent.
        /// </summary>
        [ErrorDetails("This error is returned whenever the system is trying to send an order to FOE that is already sent", "")]
        OrderAlreadySentToFoe = -1619,

        /// <summary>
        /// This is returned when getting the next DisplayOrderID fails.
        /// </summary>
        [ErrorDetails("This error is returned whenever getting the next DisplayOrderID fails", "")]
        DisplayOrderIDCreationError = -1620,

        /// <summary>
        /// The limit is the market parameter MaxSearchOrdersByRestaurant.
        /// </summary>
        [ErrorDetails("This error is returned whenever the count of orders returned by Foundational CheckIn SearchOrder filter is more than the Market Parameter MaxSearchOrdersByRestaurant", "")]
        MaxSearchOrdersByRestaurantExceeded = -1621,

        /// <summary>
        /// This is returned when the order is already finalized.
        /// </summary>
        [ErrorDetails("This error is returned whenever the requested order is already finalized (Foundation CheckIn", "")]
        OrderAlreadyFinalized = -1622,

        /// <summary>
        /// This is returned when the order is already paid to a different restaurant.
        /// </summary>
        [ErrorDetails("This error is returned whenever the requested order is already paid to a restaurant which is different to the requested one (Foundation CheckIn", "")]
        OrderPaidToAnotherRestaurant = -1623,

        /// <summary>
        /// The CheckInCode part needs at least 4 characters, so a 3-character part fails here.
        /// </summary>
        [ErrorDetails("This error is returned whenever the CheckInCode part contained by search order request is too short (at lease 4 characters expected) (Foundation CheckIn", "")]
        CheckInCodePartIsTooShort = -1624,

        /// <summary>
        /// The distributed lock configuration is present but not valid.
        /// </summary>
        [ErrorDetails("The configuration for the distributed lock is invalid", "")]
        InvalidDistributedLockConfiguration = -1700,

        /// <summary>
        /// The distributed lock configuration is absent.
        /// </summary>
        [ErrorDetails("The configuration for the distributed lock is missing", "")]
        MissingDistributedLockConfiguration = -1701,

        /// <summary>
        /// The codes from -1800 to -1809 cover configuration, notification templates and sale
        /// files.
        /// </summary>
        [ErrorDetails("Market Configuration is missing", "")]
        MarketConfigIsNull = -1800,

        /// <summary>
        /// This one code covers both missing notification templates and an empty set of them.
        /// </summary>
        [ErrorDetails("Notification templates are missing", "")]
        MarketNotificationTemplatesIsNullOrEmpty = -1801,

        /// <summary>
        /// This is for a notification template file that was not found.
        /// </summary>
        [ErrorDetails("The configuration for the distributed lock is missing", "")]
        NotificationTemplateFileNotFound = -1802,

        /// <summary>
        /// This is for a notification subject resource that was not found.
        /// </summary>
        [ErrorDetails("The configuration for the distributed lock is missing", "")]
        NotificationSubjectResourceNotFound = -1803,

        /// <summary>
        /// This is returned when no split factor exists for the current period while logging.
        /// </summary>
        [ErrorDetails("In Cassandra no split factor found for the current period while trying to log", "")]
        NoSplitFactorFound = -1804,

        /// <summary>
        /// This is returned when the notification service cannot retrieve the related offer record.
        /// </summary>
        [ErrorDetails("Notification Service could not retrieved related Offer record.", "")]
        NotificationOfferNotFound = -1805,

        /// <summary>
        /// This is for a file that is not valid as a sale file.
        /// </summary>
        [ErrorDetails("File is not valid as a sale file", "")]
        InvalidSaleFile = -1806,

        /// <summary>
        /// This is raised at startup when too few random codes are generated.
        /// </summary>
        [ErrorDetails("Integration services couldn't generate the minimum random codes at startup", "")]
        RandomCodeGenerationError = -1807,

        /// <summary>
        /// This is returned when no sale file is available for download.
        /// </summary>
        [ErrorDetails("There is no Sale File available in valleRo", "")]
        NoSaleFileToDownload = -1808,

        /// <summary>
        /// This one code covers both the paid-elsewhere case and the finalized case, each of which
        /// also has its own code (-1622 and -1623).
        /// </summary>
        [ErrorDetails("This error is returned whenever the order is already paid to a different restaurant or finalized.", "")]
        OrderAlreadyPaidOrFinalized = -1809,

        /// <summary>
        /// This error is returned when the gender is not valid based on the gender values allowed by the market
        /// </summary>
        [ErrorDetails("Gender is not allowed in current market", "")]
        CustomerGenderIsNotAllowedOnMarket = -2000,

        /// <summary>
        /// This error is returned when the ethnicity is not valid based on the ethnicity values allowed by the market
        /// </summary>
        [ErrorDetails("Ethnicity is not allowed in current market", "")]
        CustomerEthnicityIsNotAllowedOnMarket = -2001,

        /// <summary>
        /// This error is returned when the Gender property has a value different from those allowed by the configuration
        /// </summary>
        [ErrorDetails("Invalid gender", "")]
        CustomerInvalidGender = -2003,

        /// <summary>
        /// This error is returned when the Ethnicity property has a value different from those allowed by the configuration
        /// </summary>
        [ErrorDetails("Invalid ethnicity", "")]
        CustomerInvalidEthnicity = -2004,

        /// <summary>
        /// This error is returned when the Customer Zip code is not available in the market for any store.
        /// </summary>
        [ErrorDetails("Market area (based on ZIPCode) is not available for mobile ordering", "")]
        MarketAreaNotAvailable = -2005,

        /// <summary>
        /// This error is returned when the Customer provides an invalid zip code for updating his profile.
        /// </summary>
        [ErrorDetails("The given zip code is not valid", "")]
        CustomerInvalidZipCode = -2005,

        /// <summary>
        /// This error is returned when the FeedbackTypeID of the Customer Feedback is invalid.
        /// </summary>
        [ErrorDetails("Invalid feedback rating", "")]
        CustomerInvalidFeedbackRating = -2006,

        /// <summary>
        /// The exception which refers to an invalid customer login info.
        /// </summary>
        [ErrorDetails("Invalid customer login information", "")]
        InvalidCustomerLoginInfo = -2100,

        /// <summary>
        /// The exception which refers to an invalid login type in the login information
        /// </summary>
        [ErrorDetails("Invalid login type in the login information", "")]
        InvalidLoginType = -2101,

        /// <summary>
        /// The exception which refers to an invalid social network FeedbackTypeID
        /// </summary>
        [ErrorDetails("Invalid social network ID", "")]
        InvalidSocialNetworkID = -2102,

        /// <summary>
        /// The exception which refers to an invalid social network internal FeedbackTypeID
        /// </summary>
        [ErrorDetails("Invalid internal ID for the social network login", "")]
        InvalidSocialNetworkInternalID = -2103,

        /// <summary>
        /// The exception which refers to an invalid social network access token
        /// </summary>
        [ErrorDetails("Invalid access token for the social network login", "")]
        InvalidSocialNetworkAccessToken = -2104,

        /// <summary>
        /// The given login info is not valid, the pair internal id - access token provided can't be successfully validated against the social network.
        /// </summary>
        [ErrorDetails("Social network login failed for the customer on MobileGateway side, because 3pty sociallogin server returned with on error callback", "")]
        CustomerSocialLoginFailed = -2105,

        /// <summary>
        /// The social network login already exists.
        /// </summary>
        [ErrorDetails("Customer social network login already exists", "")]
        CustomerSocialLoginAlreadyExists = -2106,

        /// <summary>
        /// Social network login configuration missing values - Configured profile or ID keys are not present in the store's profile - exception.
        /// </summary>
        [ErrorDetails("Social network configuration error - either the profile URI or the id key is configured incorrectly", "")]
        SocialNetworkConfigurationError = -2107,

        /// <summary>
        /// Customer tried to update and remove the last login type.
        /// </summary>
        [ErrorDetails("Unremovable customer login type", "")]
        CustomerLoginTypeCannotBeRemoved = -2108,

        /// <summary>
        /// The customer is not associated to the given social login.
        /// </summary>
        [ErrorDetails("The given social login doesn't exist for the customer", "")]
        CustomerSocialLoginDoesntExist = -2109,

        /// <summary>
        /// This blocks password changes for customers who log in through a social network.
        /// </summary>
        [ErrorDetails("Social login customer are not allowed to change password", "")]
        CustomerSocialChangePasswordNotAllowed = -2110,

        /// <summary>
        /// This is returned when the lookup matched more than one customer.
        /// </summary>
        [ErrorDetails("Multiple customers found, system can't decide the exact customer", "")]
        CustomerCannotBeIdentified = -2111,

        /// <summary>
        /// This one code covers both missing profile fields and invalid ones.
        /// </summary>
        [ErrorDetails("Customer has required profile fields missing", "")]
        CustomerRequiredProfileFieldsMissingOrInvalid = -2112,

        /// <summary>
        /// The codes from -2113 to -2116 cover expiry of a link or a code, for activation or for
        /// validation.
        /// </summary>
        [ErrorDetails("The given activation link has been expired", "")]
        ExpiredActivationLink = -2113,

        /// <summary>
        /// This is for an expired validation link.
        /// </summary>
        [ErrorDetails("The given validation link has been expired", "")]
        ExpiredValidationLink = -2114,

        /// <summary>
        /// This is for an expired activation code.
        /// </summary>
        [ErrorDetails("The given activation code has been expired", "")]
        ExpiredActivationCode = -2115,

        /// <summary>
        /// This is for an expired validation code.
        /// </summary>
        [ErrorDetails("The given validation code has been expired", "")]
        ExpiredValidationCode = -2116,

        /// <summary>
        /// The market settings decide which login preferences are allowed.
        /// </summary>
        [ErrorDetails("The given login preference is not supported by the market based on market settings.", "")]
        CustomerLoginPreferenceInvalid = -2117,

        /// <summary>
        /// This is for a feedback type that is not valid.
        /// </summary>
        [ErrorDetails("Invalid feedback type", "")]
        CustomerInvalidFeedbackType = -2118,

        /// <summary>
        /// The codes from -2200 to -2209 cover takeover and verification of login identifiers.
        /// </summary>
        [ErrorDetails("The given login has been successfully taken over by another customer and cannot be activated anymore.", "")]
        CustomerLoginTakenOver = -2200,

        /// <summary>
        /// This is returned when the email address is already verified.
        /// </summary>
        [ErrorDetails("The email address has already been verified by the customer.", "")]
        EmailAddressAlreadyVerified = -2201,

        /// <summary>
        /// This is returned when another customer already uses the email address.
        /// </summary>
        [ErrorDetails("The email address is already in use by another customer.", "")]
        EmailAddressAlreadyInUse = -2202,

        /// <summary>
        /// This is returned when the default phone number is already verified.
        /// </summary>
        [ErrorDetails("The default phone number has already been verified by the customer.", "")]
        DefaultPhoneAlreadyVerified = -2203,

        /// <summary>
        /// This is returned when another customer already uses the default phone number.
        /// </summary>
        [ErrorDetails("The default phone number is already in use by another customer.", "")]
        DefaultPhoneAlreadyInUse = -2204,

        /// <summary>
        /// This is for a verification code that is not valid.
        /// </summary>
        [ErrorDetails("The verification code sent by the customer for login mode verification is invalid.", "")]
        InvalidVerificationCode = -2205,

        /// <summary>
        /// First name and last name are required for the phone login preference.
        /// </summary>
        [ErrorDetails("First name or last name was not provided for phone login preference.", "")]
        MandatoryLoginArgumentsMissing = -2206,

        /// <summary>
        /// Another customer has taken over this customer's email by verifying it.
        /// </summary>
        [ErrorDetails("The customer's email has been taken over by another customer by successful verification.", "")]
        CustomerEmailTakenOver = -2207,

        /// <summary>
        /// Another customer has taken over this customer's default phone by verifying it.
        /// </summary>
        [ErrorDetails("The customer's default phone has been taken over by another customer by successful verification.", "")]
        CustomerPhoneTakenOver = -2208,

        /// <summary>
        /// This is for a default phone number that is not valid.
        /// </summary>
        [ErrorDetails("The customer's default phone number is invalid.", "")]
        CustomerInvalidDefaultPhone = -2209,

        /// <summary>
        /// This is returned when the email address needed for a password reset is missing or not
        /// valid.
        /// </summary>
        [ErrorDetails("E-mail address parameter is missing or invalid.", "")]
        CustomerMissingEmailToResetPassword = -2210,

        /// <summary>
        /// This is returned when both the phone number and the email address are missing or not
        /// valid.
        /// </summary>
        [ErrorDetails("Phone number and email address parameters are missing or invalid.", "")]
        CustomerMissingPhoneAndEmailToResetPassword = -2211,

        /// <summary>
        /// This is returned when guest customers are not allowed.
        /// </summary>
        [ErrorDetails("Guest customer users nor allowed", "")]
        GuestCustomerNotAllowed = -2212,

        /// <summary>
        /// This is returned when the customer's phone is not verified.
        /// </summary>
        [ErrorDetails("The customer's phone status is unverified.", "")]
        CustomerPhoneIsNotVerified = -2213,


        [ErrorDetails("Unique code filter cannot be updated because the previous update process is still running", "")]
        UniqueCodeFilterUpdateIsAlreadyRunning = -2211,

        /// <summary>
        /// The codes from -2214 to -2217 give the detailed causes of a social login failure.
        /// </summary>
        [ErrorDetails("Social network login failed for the customer on MobileGateway side, because 3pty sociallogin server returned an InternalID different from the one provided by us", "")]
        CustomerSocialLoginFailedInternalIdMismatch = -2214,

        /// <summary>
        /// This is returned when the internal ID provided is empty.
        /// </summary>
        [ErrorDetails("Social network login failed for the customer on MobileGateway side, provided internalID is empty", "")]
        CustomerSocialLoginFailedInternalIdEmpty = -2215,

        /// <summary>
        /// Authentication info could not be found for the internal ID.
        /// </summary>
        [ErrorDetails("Social network login failed for the customer on UserAuthenticationService side, because failed to get authentication info for internalId", "")]
        CustomerSocialLoginFailedNoAuthDataForInternalId = -2216,

        /// <summary>
        /// Authentication info could not be found for the user name.
        /// </summary>
        [ErrorDetails("Social network login failed for the customer on UserAuthenticationService side, because failed to get authentication info for username", "")]
        CustomerSocialLoginFailedNoAuthDataForUserName = -2217,

        /// <summary>
        /// This is for a customer type that is not valid during email offer association.
        /// </summary>
        [ErrorDetails("Invalid customer type, during the email offer association", "")]
        InvalidCustomerType = -2218,

        /// <summary>
        /// This error is returned when the customer's email status is unverified.
        /// </summary>
        [ErrorDetails("The customer's email status is unverified.", "")]
        CustomerEmailIsNotVerified = -2219,

        /// <summary>
        /// This error is thrown when the product selected while updating the customer, is not found in the cache
        /// </summary>
        [ErrorDetails("Product during update not found in cache.", "")]
        ProductNotFoundInCache = -3000,

        #endregion VALLERO error codes - customer

        #region VALLERO error codes - address provider
        /// <summary>
        /// This error is returned when the address element type code is not vallid based on the address element type code allowed by the market
        /// </summary>
        [ErrorDetails("Invalid AddressElementTypeCode", "")]
        APInvalidAddressElementTypeCode = -4000,

        /// <summary>
        /// This error is returned when the alias type Code code is not vallid based on the address element type code allowed by the market
        /// </summary>
        [ErrorDetails("Invalid AliasTypeCode", "")]
        APInvalidAliasTypeCode = -4001,

        /// <summary>
        /// This error is returned when the address doesn't have all the mandatory elements
        /// </summary>
        [ErrorDetails("AddressElement is mandatory", "")]
        APAdressElementIsMandatory = -4002,

        /// <summary>
        /// This error is returned when the address doesn't have all the desired elements
        /// </summary>
        [ErrorDetails("AddressElement is conditionally mandatory", "")]
        APAdressElementIsConditionallyMandatory = -4003,

        /// <summary>
        /// This error is returned when the market of the given address is not supported by the address provider used
        /// </summary>
        [ErrorDetails("Market is not supported by AddressProvider", "")]
        APMarketNotSupported = -4004,

        /// <summary>
        /// This error is returned when the given address has a distance bigger than the acceptable to any store in the market
        /// </summary>
        [ErrorDetails("Address out of bounds", "")]
        APAddressOutOfBounds = -4005,

        /// <summary>
        /// This error is returned when address is invalid in this market
        /// </summary>
        [ErrorDetails("Invalid address", "")]
        APInvalidAddress = -4006,

        /// <summary>
        /// This error is returned when invalid option parameters are given
        /// </summary>
        [ErrorDetails("Some option parameter is missing or invalid", "")]
        APInvalidAddressOption = -4007,

        /// <summary>
        /// This error is returned when an error occurred while trying to obtain a registration URL token from an external address provider
        /// </summary>
        [ErrorDetails("An error occurred while trying to obtain a registration URL token from an external address provider", "")]
        APAddressRegistrationTokenError = -4008,

        /// <summary>
        /// This error is returned when an error occurred while trying to register an address
        /// </summary>
        [ErrorDetails("An error occurred while trying to register the customer's address", "")]
        APAddressRegistrationError = -4009,

        /// <summary>
        /// This error is returned when the customer cancels registration
        /// </summary>
        [ErrorDetails("Address registration cancelled by the customer", "")]
        APAddressRegistrationCancellation = -4010,

        /// <summary>
        /// This error is returned when an error occurred while trying to obtain a address hub URL token from an external address provider
        /// </summary>
        [ErrorDetails("An error occurred while trying to obtain a address hub URL token from an external address provider", "")]
        APAddressHubTokenError = -4011,

        /// <summary>
        /// This error is returned when an error occurred while trying to select an address
        /// </summary>
        [ErrorDetails("An error occurred while trying to select the customer's address", "")]
        APAddressSelectionError = -4012,

        /// <summary>
        /// This error is returned when the customer cancels selection
        /// </summary>
        [ErrorDetails("Address selection cancelled by the customer", "")]
        APAddressSelectionCancellation = -4013,

        /// <summary>
        /// This error is returned when the given address has a distance bigger than the acceptable to any store in the market because of raining
        /// </summary>
        [ErrorDetails("Address out of bounds due to BadWeather", "")]
        APAddressOutOfBoundsBadWeather = -4014,

        /// <summary>
        /// This error is returned when the given address has a distance bigger than the acceptable to any store in the market because of reasons besides Weather
        /// </summary>
        [ErrorDetails("Address out of bounds due to other reason besides Weather", "")]
        APAddressOutOfBoundsOtherWeather = -4015,

        #endregion

        #region Configuration Provider VALLERO error codes

        /// <summary>
        /// This error is returned when the expected configuration element cannot be found
        /// </summary>
        [ErrorDetails("The configuration element not found", "")]
        CDPMissingConfiguration = -5000,

        /// <summary>
        /// This error is returned when the required enum type does not exist.
        /// </summary>
        [ErrorDetails("The Enum Type not found", "")]
        CDPInvalidEnumType = -5001,

        /// <summary>
        /// This error is returned when the expected configuration value cannot be found
        /// </summary>
        [ErrorDetails("Item NotFound", "")]
        CDPItemNotFound = -5002,

        /// <summary>
        /// This error is returned when the configuration value cannot be parsed
        /// </summary>
        [ErrorDetails("Error parsing configuration value", "")]
        CDPErrorParsingConfigurationValue = -5003,

        #endregion

        #region VALLERO error codes - payment

        /// <summary>
        /// This is a generic error for the payment feature
        /// </summary>
        [ErrorDetails("There was an internal error in payment execution procedure", "")]
        PaymentGenericError = -6001,


        /// <summary>
        /// This error is returned when the customer id informed is unkown
        /// </summary>
        [ErrorDetails("This error is returned when the customer id informed is unkown", "")]
        InvalidCustomerPaymentId = -6002,

        /// <summary>
        /// This error is returned when the card payment command has not succeeded
        /// </summary>
        [ErrorDetails("The application card payment command had not succeeded", "")]
        PaymentNotAproved = -6003,

        /// <summary>
        /// This error is returned when the customer pass an invalid payment order
        /// </summary>
        [ErrorDetails("The application receive an invalid order id to process the payment", "")]
        CustomerInvalidPaymentOrder = -6004,

        /// <summary>
        /// This error is returned when occurs an error to revert payment execution
        /// </summary>
        [ErrorDetails("There was an internal error in revert payment execution procedure", "")]
        PaymentCouldNotRevert = -6005,

        /// <summary>
        /// This error is returned when the customer cancel a payment
        /// </summary>
        [ErrorDetails("The user cancelled the payment", "")]
        PaymentCancelledByUser = -6006,

        /// <summary>
        /// This error is returned when the application could not connect to the payment endpoint
        /// </summary>
        [ErrorDetails("The application count not connect to payment endpoint", "")]
        PaymentEndpointNotFound = -6007,

        /// <summary>
        /// This error is returned when some validation has blocked the payment, 
        /// for this reason the application could not send the order to production, 
        /// it is necessary to revert the payment immediately
        /// </summary>
        [ErrorDetails("The application can not continue the payment because order errors", "")]
        PaymentCanNotContinue = -6008,


        /// <summary>
        /// This error is returned when there is an error with the customer account operation
        /// </summary>
        [ErrorDetails("This error is returned when there is an error with the customer account operation", "")]
        CustomerPaymentMethodError = -6009,


        /// <summary>
        /// This error is returned when occurs an error to send the order to production
        /// </summary>
        [ErrorDetails("This error is returned when occurs an error to send the order to production", "")]
        CannotSendOrdertoFOE = -6010,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Contact needed", "")]
        PaymentErrorContactNeeded = -6011,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment with account not approved", "")]
        PaymentNotApprovedAccount = -6012,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment with card not approved", "")]
        PaymentNotApprovedCard = -6013,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment with card not approved due to exceeding PIN retry count", "")]
        PaymentNotApprovedCard_PINTriesExceeded = -6014,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment not approved due to card expiration", "")]
        PaymentNotApprovedCardExpired = -6015,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment not approved due to incorrect PIN code", "")]
        PaymentNotApprovedCardPIN = -6016,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment not approved due to missing contact information", "")]
        PaymentNotApprovedContactNeeded = -6017,

        /// <summary>
        /// This error is returned when drevers returned some error (generic)
        /// </summary>
        [ErrorDetails("Payment not approved due to fraud", "")]
        PaymentNotApprovedFraud = -6018,

        /// <summary>
        /// This error is returned when the order tries to use a payment that is not available in the selected store
        /// </summary>
        [ErrorDetails("This error is returned when customer payment method is use with a store that does not have such payment", "")]
        PaymentCustomerMethodIsIncompatibleWithStore = -6019,

        /// <summary>
        /// This error is returned when the order tries to use a payment that does not allow partial payments
        /// </summary>
        [ErrorDetails("The total payments done are smaller than order total", "")]
        OrderNotCompletelyPaid = -6020,

        /// <summary>
        /// This error is returned when the order tries to use a payment that is not available in the selected store
        /// </summary>
        [ErrorDetails("This error is returned when payment method is use with a store that does not have such payment", "")]
        PaymentMethodIsIncompatibleWithStore = -6021,

        /// <summary>
        /// This error is returned when the restaurant does not accept DT orders
        /// </summary>
        [ErrorDetails("This error is returned when POS DT is not in Mobile Order Mode", "")]
        RestaurantNotAcceptingDTOrders = -6022,

        /// <summary>
        /// This error is returned when the CVV is not informed on the request and the paymet method needs.
        /// </summary>
        [ErrorDetails("This error is returned when CVV is not informed when the payment schema requires cvv.", "")]
        PaymentInvalidCVV = -6023,

        /// <summary>
        /// This error is returned when the payment status could not be queried
        /// </summary>
        [ErrorDetails("There was an internal error in query payment status procedure", "")]
        PaymentCouldNotBeQueried = -6024,

        /// <summary>
        /// This error is returned when the maximum cards per order is reached 
        /// </summary>
        [ErrorDetails("This error is returned when the maximum cards per order is reached ", "")]
        PaymentMaximumCardsPerOrderReached = -6025,

        /// <summary>
        /// This error is returned when the maximum declines per order is reached
        /// </summary>
        [ErrorDetails("This error is returned when the maximum declines per order is reached", "")]
        PaymentMaximumDeclinesPerOrderReached = -6026,

        /// <summary>
        /// This error is returned when the maximum declines per card is reached
        /// </summary>
        [ErrorDetails("This error is returned when the maximum declines per card is reached", "")]
        PaymentMaximumDeclinesPerCardReached = -6027,

        /// <summary>
        /// This error is returned when the CustomerPaymentMethod is not found
        /// </summary>
        [ErrorDetails("This error is returned when the CustomerPaymentMethod is not found", "")]
        CustomerPaymentMethodNotFound = -6028,

        /// <summary>
        /// This error is returned when the CustomerPaymentMethod is not a card
        /// </summary>
        [ErrorDetails("This error is returned when the CustomerPaymentMethod is not a card", "")]
        CustomerPaymentCardNotFound = -6029,

        /// <summary>
        /// This error is returned when trying to remove e-Arch card with available balance.
        /// </summary>
        [ErrorDetails("This error is returned when trying to remove e-Arch card with available balance", "")]
        RemovingEArchCardsWithBalance = -6030,

        /// <summary>
        /// This error is returned whenever a PaymentIdentificationCode is expired
        /// </summary>
        [ErrorDetails("This error is returned whenever a PaymentIdentificationCode is expired", "")]
        ExpiredPaymentRandomCode = -6031,

        /// <summary>
        /// This error is returned whenever the Payment Identification Code was not found
        /// </summary>
        [ErrorDetails("This error is returned whenever the Payment Identification Code was not found", "")]
        InvalidPaymentRandomCode = -6032,

        /// <summary>
        /// This error is returned whenever the Payment Identification Code was not found
        /// </summary>
        [ErrorDetails("This error is returned whenever the Payment Identification Code was not found", "")]
        PaymentInvalidRandomCode = -6032,

        /// <summary>
        /// This error is returned when the payment order is not found by the random code.
        /// </summary>
        [ErrorDetails("This error is returned when the payment order is not found by the random code", "")]
        PaymentOrderNotFoundByCode = -6033,

        /// <summary>
        /// This error is returned when the payment order's random code already expired.
        /// </summary>
        [ErrorDetails("This error is returned when the payment order's random code already expired", "")]
        PaymentOrderRandomCodeExpired = -6034,

        /// <summary>
        /// This error is returned when the order payment was already retrieved.
        /// </summary>
        [ErrorDetails("This error is returned when the order payment was already retrieved", "")]
        PaymentOrderAlreadyRetrieved = -6035,

        /// <summary>
        /// This error is returned when the order cannot be converted to the FOE format.
        /// </summary>
        [ErrorDetails("This error is returned when the order cannot be converted to the FOE format", "")]
        CannotConvertOrderToFOEFormat = -6036,

        /// <summary>
        /// This error is returned when the order cannot be found in the saved payment orders.
        /// </summary>
        [ErrorDetails("This error is returned when the order cannot be found in the saved payment orders", "")]
        PaymentOrderNotFound = -6037,

        /// <summary>
        /// This error is returned when the payment order still has a valid randomcode, and the user requested a generation of a new one
        /// </summary>
        [ErrorDetails("This error is returned when the payment order still has a valid randomcode, and the user requested a generation of a new one", "")]
        PaymentOrderRandomCodeStillValid = -6038,

        /// <summary>
        /// This error is returned when the the user pays an order partially, but it is not allowed by the KIOSK
        /// </summary>
        [ErrorDetails("This error is returned when the the user pays an order partially, but it is not allowed by the KIOSK", "")]
        PartialPaymentIsNotAllowed = -6039,

        /// <summary>
        /// This error is returned when the all available random codes are already in use.
        /// </summary>
        [ErrorDetails("This error is returned when the all available random codes are already in use", "")]
        PaymentOrderOutOfRandomCode = -6040,

        /// <summary>
        /// This error is returned when the the user tries to merge two card with different payment schema
        /// </summary>
        [ErrorDetails("This error is returned when the the user tries to merge two card with different payment schema", "")]
        IncompatiblePaymentSchemas = -6041,

        /// <summary>
        /// This error is returned whenever a payment is incompatible with the payment driver.
        /// </summary>
        [ErrorDetails("This error is returned whenever a payment is incompatible with the payment driver", "")]
        IncompatiblePayment = -6041,

        /// <summary>
        /// This error is returned in case of the payment identification code read by NP6 is different
        /// of the identification code stored for a specific payment method.
        /// </summary>
        [ErrorDetails("This error is returned in case of the payment identification code read by NP6 is different of the identification code stored for a specific payment method", "")]
        InvalidPaymentBarcode = -6042,

        /// <summary>
        /// This error is returned when the content of the barcode is invalid.
        /// </summary>
        [ErrorDetails("This error is returned when the barcode content is invalid.", "")]
        InvalidBarcodeContent = -6043,

        /// <summary>
        /// This error is returned when the customer in barcode is different of the payment customer.
        /// </summary>
        [ErrorDetails("This error is returned when the customer in barcode is different of the payment customer.", "")]
        InvalidCustomer = -6044,

        /// <summary>
        /// This error is returned when the customer in barcode is different of the payment customer.
        /// </summary>
        [ErrorDetails("This error is returned when the customer in barcode is different of the payment customer.", "")]
        PaymentInvalidCustomer = -6044,


        /// <summary>
        /// This error is returned when the body of a response message for payment method registration is empty
        /// </summary>
        [ErrorDetails("This error is returned when the body of a response message for payment method registration is empty", "")]
        PaymentEmptyBodyResponseOnRegistration = -6045,

        /// <summary>
        /// This error is returned when the QueryString of a response message for payment method registration is invalid
        /// </summary>
        [ErrorDetails("This error is returned when the QueryString of a response message for payment method registration is invalid", "")]
        PaymentInvalidQueryStringOnRegistration = -6046,

        /// <summary>
        /// This error is returned when the payment method registration fails
        /// </summary>
        [ErrorDetails("This error is returned when the payment method registration fails", "")]
        PaymentFailedOnRegistration = -6047,

        /// <summary>
        /// This error is returned whenever an unknown payment method is given
        /// </summary>
        [ErrorDetails("This error is returned whenever an unknown payment method is given", "")]
        UnknownPaymentMethodOnRegistration = -6048,

        /// <summary>
        /// This error is returned when the message could not be signed
        /// </summary>
        [ErrorDetails("This error is returned when the message could not be signed", "")]
        PaymentFailedOnMessageSigning = -6049,

        /// <summary>
        /// This error is returned when the payment driver returned no answer
        /// </summary>
        [ErrorDetails("This error is returned when the payment driver returned no answer", "")]
        PaymentFailedWithNoAnswer = -6050,

        /// <summary>
        /// This error is returned when the payment driver charged no amount for the payment
        /// </summary>
        [ErrorDetails("This error is returned when the payment driver charged no amount for the payment", "")]
        NoBalanceAvailable = -6051,

        /// <summary>
        /// This error is returned when the payment charge is not succeeded
        /// </summary>
        [ErrorDetails("This error is returned when the payment charge is not succeeded", "")]
        PaymentChargeFailed = -6052,

        /// <summary>
        /// This error is returned whenever a payment times out
        /// </summary>
        [ErrorDetails("This error is returned whenever a payment times out", "")]
        PaymentTimedOut = -6053,

        /// <summary>
        /// This error is returned whenever a payment driver custom parameters are incompatible
        /// </summary>
        [ErrorDetails("This error is returned whenever a payment driver custom parameters are incompatible", "")]
        IncompatibleCustomParameters = -6054,

        /// <summary>
        /// This error is returned whenever a queried payment isn't found.
        /// </summary>
        [ErrorDetails("This error is returned whenever a queried payment isn't found", "")]
        PaymentNotFound = -6055,

        /// <summary>
        /// This error is returned whenever an order could not be charged entirely.
        /// </summary>
        [ErrorDetails("This error is returned whenever an order could not be charged entirely", "")]
        PaymentCouldNotBeChargedEntirely = -6056,

        /// <summary>
        /// This error is returned whenever the system tries to execute a payment, that is already in progress.
        /// </summary>
        [ErrorDetails("This error is returned whenever the system tries to execute a payment, that is already in progress.", "")]
        PaymentAlreadyInProgress = -6057,

        /// <summary>
        /// This error is returned whenever the system tries to execute a payment, that has been executed once and the payment failed that time.
        /// </summary>
        [ErrorDetails("This error is returned whenever the system tries to execute a payment, that has been executed once and the payment failed that time.", "")]
        PaymentRepetitionAfterFailedRequest = -6058,

        /// <summary>
        /// This error is returned whenever the system tries to execute a payment that has already been executed once, but payment reverted due to a FOE error, and the
        /// payment failed that time.
        /// </summary>
        [ErrorDetails("This error is returned whenever the system tries to execute a payment that has already been executed once, but payment reverted " +
                      "due to a FOE error, and the payment failed that time.", "")]
        PaymentAlreadyReverted = -6059,

        /// <summary>
        /// This error is returned when the user tries to add a new payment company which already exists
        /// </summary>
        [ErrorDetails("This error is returned when the user tries to add a new payment company which already exists", "")]
        PaymentCompanyAlreadyExists = -6060,

        /// <summary>
        /// This error is returned when the user tries to set a payment company which does not exist
        /// </summary>
        [ErrorDetails("This error is returned when the user tries to set a payment company which does not exist", "")]
        PaymentCompanyDoesNotExist = -6061,

        /// <summary>
        /// This error is returned when the customer choose a different store do checkin and the price or promotion is different than the pickup store
        /// </summary>
        [ErrorDetails("This error is returned when the customer choose a different store do checkin and the price or promotion is different than the pickup store", "")]
        OrderHasChanged = -6062,

        /// <summary>
        /// This error is returned when a card with the same token has already been registered by the Customer
        /// </summary>
        [ErrorDetails("This error is returned when a card with the same token has already been registered by the Customer", "")]
        CustomerPaymentCardAlreadyRegistered = -6063,

        /// <summary>
        /// This error is returned when a store Close request has failed
        /// </summary>
        [ErrorDetails("This error is returned when a store Close request has failed", "")]
        PaymentStoreCloseFailed = -6064,

        #endregion VALLERO error codes - payment

        #region VALLERO error codes - RSDS

        /// <summary>
        /// Failed To Call RSDS - ViewAddressPoint_v3
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - ViewAddressPoint_v3 method.", "")]
        RSDSViewAddressPointCommunicationError = -7000,

        /// <summary>
        /// Error code from RSDS - ViewAddressPoint_v3
        /// </summary>
        [ErrorDetails("RSDS's call - ViewAddressPoint_v3 response an error", "")]
        RSDSViewAddressPointResponseError = -7001,

        /// <summary>
        /// Failed to call RSDS - GetDeliveryDetails_v8
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - GetDeliveryDetails_v8 method.", "")]
        RSDSGetDeliveryDetailsCommunicationError = -7002,

        /// <summary>
        /// Error code from RSDS - GetDeliveryDetails_v8
        /// </summary>
        [ErrorDetails("RSDS's call - GetDeliveryDetails_v8 response an error", "")]
        RSDSGetDeliveryDetailsResponseError = -7003,

        /// <summary>
        /// Failed to call RSDS - AddOrderTracking
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - AddOrderTracking method.", "")]
        RSDSAddOrderTrackingCommunicationError = -7004,

        /// <summary>
        /// Error code from RSDS - AddOrderTracking
        /// </summary>
        [ErrorDetails("RSDS's call - AddOrderTracking response an error", "")]
        RSDSAddOrderTrackingResponseError = -7005,

        /// <summary>
        /// Failed to call RSDS - InsertOrderDelivery_v4
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - InsertOrderDelivery_v4 method.", "")]
        RSDSInsertOrderDeliveryCommunicationError = -7006,

        /// <summary>
        /// Error code from RSDS - InsertOrderDelivery
        /// </summary>
        [ErrorDetails("RSDS's call - InsertOrderDelivery_v4 response an error", "")]
        RSDSInsertOrderDeliveryResponseError = -7007,

        /// <summary>
        /// Failed to call RSDS - ViewRiderAvailability
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - ViewRiderAvailability_v3 method.", "")]
        RSDSViewRiderAvailabilityCommunicationError = -7008,

        /// <summary>
        /// Failed to call RSDS - ViewRiderAvailability_v3 response an error
        /// </summary>
        [ErrorDetails("RSDS's call - ViewRiderAvailability_v3 response an error", "")]
        RSDSViewRiderAvailabilityResponseError = -7009,

        /// <summary>
        /// Failed to call RSDS - AddOrderDispatch_v2
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - AddOrderDispatch_v2 method.", "")]
        RSDSAddOrderDispatchCommunicationError = -7010,

        /// <summary>
        /// Failed to call RSDS - AddOrderDispatch_v2 response an error
        /// </summary>
        [ErrorDetails("RSDS's call - AddOrderDispatch_v2 response an error", "")]
        RSDSAddOrderDispatchResponseError = -7011,

        /// <summary>
        /// Failed to call RSDS - CancelOrderDispatch
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - CancelOrderDispatch method.", "")]
        RSDSCancelOrderDispatchCommunicationError = -7010,

        /// <summary>
        /// Failed to call RSDS - CancelOrderDispatch response an error
        /// </summary>
        [ErrorDetails("RSDS's call - CancelOrderDispatch response an error", "")]
        RSDSCancelOrderDispatchResponseError = -7011,

        /// <summary>
        /// Failed to call RSDS - GetRouteDirection_v5
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - GetRouteDirection method.", "")]
        RSDSGetRouteDirectionCommunicationError = -7012,

        /// <summary>
        /// Failed to call RSDS - GetRouteDirection_v5 response an error
        /// </summary>
        [ErrorDetails("RSDS's call - ViewRouteDirection response an error", "")]
        RSDSGetRouteDirectionResponseError = -7013,

        /// <summary>
        /// Failed to call RSDS - UpdateDeliveryHubStatus
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - UpdateDeliveryHubStatus method.", "")]
        RSDSUpdateDeliveryHubStatusCommunicationError = -7014,

        /// <summary>
        /// Failed to call RSDS - UpdateDeliveryHubStatus response an error
        /// </summary>
        [ErrorDetails("RSDS's call - UpdateDeliveryHubStatus response an error", "")]
        RSDSUpdateDeliveryHubStatusResponseError = -7015,

        /// <summary>
        /// Failed to call RSDS - AssignDeviceToRider_v2
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - AssignDeviceToRider method.", "")]
        RSDSAssignDeviceToRiderCommunicationError = -7016,

        /// <summary>
        /// Failed to call RSDS - AssignDeviceToRider_v2 response an error
        /// </summary>
        [ErrorDetails("RSDS's call - AssignDeviceToRider response an error", "")]
        RSDSAssignDeviceToRiderResponseError = -7017,

        /// <summary>
        /// Failed to call RSDS - UnassignDeviceFromRider
        /// </summary>
        [ErrorDetails("Failed to call RSDS's - UnassignDeviceFromRider method.", "")]
        RSDSUnassignDeviceFromRiderCommunicationError = -7018,

        /// <summary>
        /// Failed to call RSDS - UnassignDeviceFromRider_v2 response an error
        /// </summary>
        [ErrorDetails("RSDS's call - UnassignDeviceFromRider response an error", "")]
        RSDSUnassignDeviceFromRiderResponseError = -7019,

        /// <summary>
        /// RSDS's has internal error
        /// </summary>
        [ErrorDetails("RSDS had an internal error", "")]
        RSDSInternalError = -7100,

        /// <summary>
        /// If the request contains the Nric, but Nric is null, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs nric and it was null", "")]
        RSDSNRICParameterIsNULL = -7101,

        /// <summary>
        /// If the request contains the Nric, but Nric is was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs nric and it  was too long", "")]
        RSDSNRICParameterLengthExceeded = -7102,

        /// <summary>
        /// If the request contains the Device Serial Number, but it was null, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs Device Serial Number and it was null", "")]
        RSDSDeviceNumberParameterIsNULL = -7103,

        /// <summary>
        /// If the request contains the Device Serial Number, but it was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs Device Serial Number and it  was too long", "")]
        RSDSDeviceNumberParameterLengthExceeded = -7104,

        /// <summary>
        /// Rider To Device assignment is not allowed 
        /// </summary>
        [ErrorDetails(" Rider To Device assignment is not allowed", "")]
        RSDSDeviceAssignmentIsNotAllowed = -7105,

        /// <summary>
        /// Remove Device to Rider assignment is not allowed 
        /// </summary>
        [ErrorDetails("Remove Device to Rider assignment is not allowed", "")]
        RSDSRemoveDeviceAssignmentIsNotAllowed = -7106,

        /// <summary>
        /// If the request contains the OrderID, but it was null, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs OrderID and it was null", "")]
        RSDSOrderIDParameterIsNULL = -7107,

        /// <summary>
        /// If the request contains the OrderID, but it was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs OrderID and it was too long", "")]
        RSDSOrderIDParameterLengthExceeded = -7108,

        /// <summary>
        /// RSDS can't find the specified Rider 
        /// </summary>
        [ErrorDetails("RSDS can't find the specified Rider", "")]
        RSDSRiderIsNotFound = -7109,

        /// <summary>
        /// RSDS can't cancel the OrderDispatch 
        /// </summary>
        [ErrorDetails("RSDS can't cancel the OrderDispatch", "")]
        RSDSOrderDispatchIsNotCancelled = -7110,

        /// <summary>
        /// If the request contains the Store Name, but it was null, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs StoreName and it was null", "")]
        RSDSStoreNameParameterIsNULL = -7111,

        /// <summary>
        /// If the request contains the Store Name, but it was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs StoreName and it was too long", "")]
        RSDSStoreNameParameterLengthExceeded = -7112,

        /// <summary>
        /// RSDS can't find the Store Cluster 
        /// </summary>
        [ErrorDetails("RSDS can't find the Store Cluster", "")]
        RSDSClusterIsNotFound = -7113,

        /// <summary>
        /// RSDS can't find the Store 
        /// </summary>
        [ErrorDetails("RSDS can't find the Store", "")]
        RSDSStoreNameIsNotFound = -7114,

        /// <summary>
        /// RSDS can't add the OrderDispatch 
        /// </summary>
        [ErrorDetails("RSDS can't add the OrderDispatch", "")]
        RSDSOrderDispatchIsNotAdded = -7115,

        /// <summary>
        /// Rider is not signed in , then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Rider is not signed in", "")]
        RSDSRiderIsNotSignedIn = -7116,


        /// <summary>
        /// If the request contains the Progress ID, but it was null, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs Progress ID and it was null", "")]
        RSDSProgressIDParameterIsNULL = -7117,

        /// <summary>
        /// If the request contains the Progress ID, but it was not an integer, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("RSDS's call needs Progress ID and it was not integer", "")]
        RSDSProgressIDParameterIsNotInt = -7118,

        /// <summary>
        /// RSDS can't change the Order Progress 
        /// </summary>
        [ErrorDetails("RSDS can't change the Order Progress", "")]
        RSDSOrderProgressIsNotAdded = -7119,

        /// <summary>
        /// Order amount is not a valid decimal parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Order amount is not a valid decimal.", "")]
        RSDSOrderAmountIsNotAValidDecimal = -7120,

        /// <summary>
        /// Minimum Number Of Rider parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("MinimumNumberOfRider parameter is null.", "")]
        RSDSMinimumNumberOfRiderIsNull = -7121,

        /// <summary>
        /// Minimum Number Of Rider parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("MinimumNumberOfRider is not an integer.", "")]
        RSDSMinimumNumberOfRiderIsNotInt = -7122,

        /// <summary>
        /// Minimum Number Of Rider parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("MinimumNumberOfRider is less than or equal to zero.", "")]
        RSDSMinumumNumberOfRiderIsZero = -7123,

        /// <summary>
        /// Address Point ID parameter is null  parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Address Point ID parameter is null.", "")]
        RSDSAddressPointIdIsNull = -7124,

        /// <summary>
        /// Address Point ID parameter is not an integer used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Address Point ID is not an integer.", "")]
        RSDSAddressPointIdIsNotInt = -7125,

        /// <summary>
        /// Address Point ID not found parameter is null  parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Address Point ID is not found.", "")]
        RSDSAddressPointIdIsNotFound = -7126,

        /// <summary>
        /// Order Type parameter is null  parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Order Type parameter is null.", "")]
        RSDSOrderTypeIsNull = -7127,

        /// <summary>
        /// If the request contains the Order Type, but it was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Order Type length exceeded.", "")]
        RSDSOrderTypeLengthExceeded = -7128,

        /// <summary>
        /// If the request contains the Order Type, but it was unknown, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Order Type Code is unknown.", "")]
        RSDSOrderTypeIsUnknown = -7129,

        /// <summary>
        /// Order Amount parameter is null or empty parameter used on one of the RSDS methods
        /// </summary>
        [ErrorDetails("Order Amount parameter is null or empty.", "")]
        RSDSOrderAmountIsNull = -7130,

        /// <summary>
        /// If the request contains the Order Amount, but it was too long, then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Order Amount length exceeded.", "")]
        RSDSOrderAmountLengthExceeded = -7131,

        /// <summary>
        /// Invalid Parameter Exception Delivery Date Time ,delivery date or time is in an invalid format
        /// </summary>
        [ErrorDetails("Invalid Parameter Exception", "")]
        RSDSDeliveryDateTimeIsInvalid = -7132,

        /// <summary>
        /// If the DefaultHubName is not correct then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("DefaultHubName is not correctly entered.", "")]
        RSDSDefaultHubIsIncorrect = -7133,

        /// <summary>
        /// If the ClosestHubName is not correct then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("ClosestHubName is not correctly entered.", "")]
        RSDSClosestHubIsIncorrect = -7134,

        /// <summary>
        /// If the FinalHubName is not correct then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("FinalHubName is not correctly entered.", "")]
        RSDSFinalHubIsIncorrect = -7135,

        /// <summary>
        /// If any of the Hub Informations are not correct then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Hub Information is not correctly entered.", "")]
        RSDSHubInfoIsNotCorrect = -7136,

        /// <summary>
        /// If the MinimumNumberOfRiders is maxed then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Number of riders needed to deliver is already maxed, please increase the number of riders needed.", "")]
        RSDSNumberOfRidersIsMaxed = -7137,

        /// <summary>
        /// If the address search parameters are invalid then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("Error: Unknown address due to invalid address search parameters.", "")]
        RSDSInvalidAddressParameters = -7138,

        /// <summary>
        /// If no store accepts orders in the region then the RSDS returns this error code
        /// </summary>
        [ErrorDetails("The RSDS can't find a store that accepts order in that region.", "")]
        RSDSNoStoreFoundThatAcceptsOrder = -7139,

        /// <summary>
        /// The codes from -7140 to -7142 cover the outcomes of the ViewAddressPoint_v4 response.
        /// </summary>
        [ErrorDetails("RSDS's call - ViewAddressPoint_v4 response: Query Parameter Invalid " , "")]
        RSDSViewAddressPointQueryParameterInvalid = -7140,

        /// <summary>
        /// This is returned when the number of address matches goes over the maximum.
        /// </summary>
        [ErrorDetails("RSDS's call - ViewAddressPoint_v4 response: Max address matches count exceeded" ,
                      "")]
        RSDSViewAddressPointMaxAddressMatchesCountExceeded = -7141,

        /// <summary>
        /// This is returned when no address match was found.
        /// </summary>
        [ErrorDetails("RSDS's call - ViewAddressPoint_v4 response: None of address matches found",
                      "")]
        RSDSViewAddressPointNoneOfAddressMathcesFound = -7142,

        /// <summary>
        /// This is returned when the postal code is not on the post list.
        /// </summary>
        [ErrorDetails("Postal code hasn't been find on the post list", "")]
        RSDSPostalCodeIsMissingFromThePostList = -7143,

        /// <summary>
        /// This is for an RSDS address type that is not valid.
        /// </summary>
        [ErrorDetails("RSDS Address Type is not valid", "")]
        RSDSAddressTypeIsInvalid = -7144,

        #endregion VALLERO error codes - RSDS

        #region VALLERO error codes - offers

        /// <summary>
        /// This is a generic error for the offers feature
        /// </summary>
        [ErrorDetails("There was an internal error in offers procedure", "")]
        OffersGenericError = -8001,

        /// <summary>
        /// This is a generic error for the offers subscribe feature
        /// </summary>
        [ErrorDetails("There was an internal error in offers subscription procedure", "")]
        OffersSubscribeGenericError = -8002,

        /// <summary>
        /// This is a generic error for the offers unsubscribe feature
        /// </summary>
        [ErrorDetails("There was an internal error in offers Unsubscription procedure", "")]
        OffersUnsubscribeGenericError = -8003,

        /// <summary>
        /// This error is returned when the offers user is not found
        /// </summary>
        [ErrorDetails("There was an internal error in offers subscription procedure", "")]
        OffersUserNotFoundError = -8004,

        /// <summary>
        /// This error is returned when the offers subscription details is missing required fields
        /// </summary>
        /// 
        [ErrorDetails("Missing required Offers subscription fields", "")]
        OffersMissingRequiredSubscriptionFields = -8005,

        /// <summary>
        /// This error is returned when a subscription service; e.g. UnsubscribeOffers is called for a non-subscribed user;
        /// </summary>
        [ErrorDetails("User is not subscribed to Offers", "")]
        OffersUserNotSubscribed = -8006,

        /// <summary>
        /// This error is returned when the offers unsubscribe details has an invalid reason 
        /// </summary>
        /// 
        [ErrorDetails("Invalid subscription reason", "")]
        OffersInvalidUnsubscribeReason = -8007,

        /// <summary>
        /// The requested customer offer was not stored in cassandra yet.
        /// </summary>
        [ErrorDetails("Customer offer not found", "")]
        OffersOfferNotFound = -8008,

        /// <summary>
        /// This is a generic failure while archiving an offer.
        /// </summary>
        [ErrorDetails("There was an internal error while trying to archive an offer", "")]
        OffersArchiveOfferGenericError = -8009,

        /// <summary>
        /// This is a generic failure while unarchiving an offer.
        /// </summary>
        [ErrorDetails("There was an internal error while trying to unarchive an offer", "")]
        OffersUnarchiveOfferGenericError = -8010,

        /// <summary>
        /// This is a generic failure while selecting offers for the next purchase.
        /// </summary>
        [ErrorDetails("There was an internal error while trying to select a set offers for the next purchase", "")]
        OffersSelectForNextPurchaseOfferGenericError = -8011,

        /// <summary>
        /// One invalid offer ID is enough for the call to fail.
        /// </summary>
        [ErrorDetails("There is at least one invalid offer FeedbackTypeID sent as a parameter to 'SelectForNextPurchase'", "")]
        OffersSelectInvalidOfferId = -8012,


        /// <summary>
        /// This is a generic error for the offers get identification code feature
        /// </summary>
        [ErrorDetails("There was an internal error while trying to get an identification code", "")]
        OffersGetIdentificationCodeGenericError = -8013,

        /// <summary>
        /// This is returned when the offer being edited has already expired.
        /// </summary>
        [ErrorDetails("The Offer being edited is already expired", "")]
        OfferTryingToGetExpiredOffer = -8014,

        /// <summary>
        /// This error is returned when the StoreNumber is not configured to participate on loyalty,  so therefore its validation is not allowed
        /// </summary>
        /// 
        [ErrorDetails("The restaurant where offer is validating is invalid", "")]
        OffersInvalidRestaurant = -8015,

        /// <summary>
        /// This error is returned when the Offer effective date is not started yet.
        /// </summary> 
        /// 
        [ErrorDetails("The restaurant where offer is validating is invalid", "")]
        OffersInvalidOfferNotAvailableYet = -8016,

        /// <summary>
        /// This error is returned when the Offer has an invalid current punch.
        /// </summary>
        /// 
        [ErrorDetails("The current punch is not equal total punch", "")]
        OffersInvalidCurrentPunch = -8017,

        /// <summary>
        /// This error is returned when the Offer Has no Promotions/Products
        /// </summary>
        /// 
        [ErrorDetails("The Offer Promotion is missing products", "")]
        OffersPromotionMissingProducts = -8019,

        /// <summary>
        /// This error is returned when the Offer Promotion has invaild POD
        /// </summary>
        /// 
        [ErrorDetails("The Offer Promotion has invalid POD", "")]
        OffersPromotionInvalidPod = -8020,

        /// <summary>
        /// This error is returned when the Offer Promotion has invaild date/time
        /// </summary>
        /// 
        [ErrorDetails("The Offer Promotion has invalid date/time", "")]
        OffersPromotionInvalidDateTime = -8021,

        /// <summary>
        /// This error is returned when trying to redeem an offer which has been already redeemed
        /// </summary>
        /// 
        [ErrorDetails("The Offer has already been redeemed", "")]
        OffersOfferAlreadyRedeemed = -8022,

        /// <summary>
        /// This error is returned when the requested new expire date is after the limit MaxExpirationDays
        /// </summary>
        /// 
        [ErrorDetails("The new expiration date is greater than the limit", "")]
        OffersNewExpirationDateInvalid = -8023,

        /// <summary>
        /// This error is returned when any mandatory parameter to create or associate a MSA Offers is missing.
        /// </summary>
        [ErrorDetails("A mandatory paramater to create or associate a MSA Offers is missing.", "")]
        OffersAdminMSAMissingParameter = -8024,

        /// <summary>
        /// This error is returned when the type of the offer does not allow extending its expiration date
        /// </summary>
        /// 
        [ErrorDetails("This type of offer cannot have its Expiration Date extended ", "")]
        OffersNewExpirationDateInvalidType = -8025,

        /// <summary>
        /// This error is returned when the Offer the user is trying to set expiration date is not a MSA offer.
        /// </summary>
        [ErrorDetails("The Offer the user is trying to set expiration date is not a MSA offer.", "")]
        OffersNewExpirationOfferTypeInvalid = -8025,

        /// <summary>
        /// This error is returned when any mandatory parameter to create or associate a frequency Offers is missing.
        /// </summary>
        [ErrorDetails("A mandatory paramater to create or associate a frequency Offers is missing.", "")]
        OffersAdminFrequencyMissingParameter = -8026,

        /// <summary>
        /// This error is returned on MaxExpirationDate method when the MaxExpirationDay configuration is not defined or does not like a number.
        /// </summary>
        [ErrorDetails("Max expiration date is not set.", "")]
        OffersMaxExpirationDateNotSet = -8027,

        /// <summary>
        /// This error is returned when the order still can't be delivered
        /// since its delivery date/time specified does not match with the offer
        /// </summary>
        [ErrorDetails("The Order's delivery date does not match the offer's datetime criteria.", "")]
        OfferCannotBeDelivered = -8028,

        /// <summary>
        /// This error is returned when the add punches function does not supports other offer types other than: Frequency/RenewableFrequency
        /// </summary>
        [ErrorDetails("The add punches capability only supports Frequency and RenewableFrequency offer types.", "")]
        OffersInvalidOfferType = -8029,

        /// <summary>
        /// This error is returned when the add punches function does not supports Frequency/RenewableFrequency offer status other than 'new'
        /// </summary>
        [ErrorDetails("Only Frequency and RenewableFrequency offer types which are in 'new' state are candidates for receiving additional punches quantities.", "")]
        OffersInvalidOfferState = -8030,

        /// <summary>
        /// This error is returned when the add punches function does not supports punch quantities with value less than 0 or greater than 10
        /// </summary>
        [ErrorDetails("Only non-negative and integer values are supported to adding punch quantities in a punch card.", "")]
        OffersInvalidNumberOfPunchQuantity = -8031,

        /// <summary>
        /// This error is returned when the add punches function does not supports punch quantities with value less than 0 or greater than 10
        /// </summary>
        [ErrorDetails("Frequency and RenewableFrequency maximum number of punches quantities (10 per API call) to add in a punch card exceed.", "")]
        OffersMaximumNumberOfPunchQuantity = -8032,

        /// <summary>
        /// This error is returned when the maximum numbers of punches value of a Frequency offer type is attempted to exceed its unique promotion Units value.
        /// </summary>
        [ErrorDetails("Frequency or RenewableFrequency offer total punch quantity limit exceed from a punch card.", "")]
        OffersNumberOfTotalPunchExceeded = -8033,

        /// <summary>
        /// The deliveryfee offer can not be applied to the order
        /// </summary>
        [ErrorDetails("The deliveryfee offer can not be applied to the order", "")]
        OffersInvalidDeliveryFeeOffer = -8034,

        #endregion

        #region VALLERO error codes - offers admin

        /// <summary>
        /// This is a generic error for the offers feature
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin procedure", "")]
        OffersAdminGenericError = -8101,

        /// <summary>
        /// This is a generic error for the offers admin SendNotification.
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin SendNotification procedure", "")]
        OffersAdminSendNotificationGenericError = -8102,

        /// <summary>
        /// This is a generic error for the offers admin GetAllPromotions.
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin GetAllPromotions procedure", "")]
        OffersAdminGetAllPromotionsError = -8103,

        /// <summary>
        /// This is a generic error for the offers admin DeleteDeviceAssociations.
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin DeleteDeviceAssociations procedure", "")]
        OffersAdminDeleteDeviceAssociationsError = -8104,

        /// <summary>
        /// This error is returned when the user set promotion Id does not exists in OFS.
        /// </summary>
        [ErrorDetails("There's no promotion with the requested Promotion Id", "")]
        OffersAdminPromotionIdNotFound = -8105,

        /// <summary>
        /// This is a generic error for AssociateOffer in Asynchrounous Engine.
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin AssociateOffer", "")]
        OffersAdminAssociateOfferError = -8106,

        /// <summary>
        /// This is a generic error for the GetModifedSince admin feature
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin GetParticipatingRestaurantsModifiedSince procedure", "")]
        OffersAdminGetParticipatingRestaurantsModifiedSince = -8107,

        /// <summary>
        /// This error is returned the random code has an invalid value.
        /// </summary>
        [ErrorDetails("This error is returned when there's an invalid random code", "")]
        OffersAdminInvalidRandomCode = -8108,

        /// <summary>
        /// This is a generic error for get restaurants
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin GetAllRestaurants", "")]
        OffersAdminGetAllRestaurantsError = -8109,

        /// <summary>
        /// This is a generic error for get products
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin GetAllProducts", "")]
        OffersAdminGetAllProductsError = -8110,

        /// <summary>
        /// This is a generic error for get templates
        /// </summary>
        [ErrorDetails("There was an internal error in offers admin GetAllTemplates", "")]
        OffersAdminGetAllTemplatesError = -8111,

        /// <summary>
        /// This code is returned when the sale package transmission succeeded
        /// </summary>
        [ErrorDetails("NP Sale Package Transmission Success", "")]
        NPSalePackageTransmissionSuccess = -8112,

        /// <summary>
        /// This error is returned in case of not matched with schema
        /// </summary>
        [ErrorDetails("NP Sale Package - Invalid Data Package", "")]
        NPSalePackageInvalidDataPackage = -8113,

        /// <summary>
        /// This is a generic error for VALLERO Database
        /// </summary>
        [ErrorDetails("NP Sale Package - VALLERO Database Error", "")]
        NPSalePackageInvalidVALLERODatabaseError = -8114,

        /// <summary>
        /// This error is returned when the user set template Id does not exists in OFS.
        /// </summary>
        [ErrorDetails("There is no template with the requested template Id", "")]
        OffersAdminTemplateIdNotFound = -8115,

        #endregion

        #region VALLERO error codes - offers notification gateway & admin


        /// <summary>
        /// This error is returned in case when the operation was complete without error.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorSuccess = -8200,

        /// <summary>
        /// This error is returned in case of it wasn't possible to read mandatory push notification application parameters.
        /// </summary>
        [ErrorDetails("A required application parameter (used for sending push notifications) was not found or could not be parsed", "")]
        OffersNotificationGatewayMissingOrInvalidParameter = -8200,

        /// <summary>
        /// This error is returned when the UserId/password combination is not correct.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidUserOrPassword = -8201,

        /// <summary>
        /// This error is returned when the SessionId reaches 30 minutes of inactivity.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidSessionId = -8202,

        /// <summary>
        /// This error is returned when the SessionId is not sent in all the methods except LogOn.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidUserId = -8203,

        /// <summary>
        /// This error is returned when an incorrect Tag FeedbackTypeID is submitted.
        /// </summary>
        [ErrorDetails("InvalidTagId", "")]
        OffersdAdminErrorInvalidTagId = -8204,

        /// <summary>
        /// This error is returned when an incorrect Template FeedbackTypeID is submitted.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidTemplateId = -8205,

        /// <summary>
        /// This error is returned when an incorrect Promotion FeedbackTypeID is submitted.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidPromotionId = -8206,

        /// <summary>
        ///This error happens when the Offer FeedbackTypeID assigned to the Offer causes a conflict to the database. 
        ///In this case, another Offer FeedbackTypeID number will be assigned based on the sequence generation.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidOfferId = -8207,

        /// <summary>
        /// This error is returned when the user provides an unsuccessful ReCaptcha.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorWrongCaptchaAnswer = -8208,

        /// <summary>
        /// This error is returned when the user tries to register using the same Email twice.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorEmailAlreadyRegistered = -8209,

        /// <summary>
        /// This error is returned when the given Email is not registered.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorEmailNotRegistered = -8210,

        /// <summary>
        /// This error is returned when the user tries to access OffersdAdmin using a User Profile with less privileges than required.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorAccessDenied = -8211,

        /// <summary>
        /// This error is returned when the user provides an invalid confirmation code.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidConfirmationCode = -8212,

        /// <summary>
        /// This error is returned when the user creates a template or offer using an invalid category.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidCategoryId = -8213,

        /// <summary>
        /// This error is returned when the user could not validate the offer
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidOffer = -8214,

        /// <summary>
        /// This error is returned when the user could not assign a tag to a store because the maximum tag FeedbackTypeID changes was reached.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorTagIdChangesLimitExceeded = -8215,

        /// <summary>
        /// This error is returned when an error extracting the body from the http request, or a parameter is missing.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorInvalidRequest = -8216,

        /// <summary>
        /// This error is returned whenever a server side validation happens.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorModelValidation = -8217,

        /// <summary>
        /// This error is returned in case of an unexpected error, normally due to a timeout on the SQL queries.
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersdAdminErrorUnexpectedInternalError = -8299,

        /// <summary>
        /// This error is returned when the offer type name is invalid in offer admin
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersAdminInvalidOfferTypeName = -8300,

        /// <summary>
        /// This error is returned when offer admin failed to remove redeemed time in offer
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersAdminRedeemedFailed = -8301,

        /// <summary>
        /// This error is returned when offer admin unable to add a location based offer's association to a store in nodejs server
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersAdminLocationBasedAssocation = -8302,

        /// <summary>
        /// This error is returned when offer admin failed to remove reserved time in offer
        /// </summary>
        [ErrorDetails("OffersdAdminError", "")]
        OffersAdminReservedFailed = -8303,


        #endregion



        #region VALLERO error codes - new ecpd service

        /// <summary>
        /// Service Failure - Service Name Invalid
        /// </summary>
        [ErrorDetails("Service Name is invalid", "")]
        InvalidServiceName = -11000,

        /// <summary>
        /// Service Failure - Method Name Invalid
        /// </summary>
        [ErrorDetails("Method Name is invalid", "")]
        InvalidMethodName = -11001,

        /// <summary>
        /// This error is returned if the first level catalog cache is unavailable
        /// </summary>
        [ErrorDetails("First level catalog cache is unavailable", "")]
        FirstLevelCacheUnavailable = -11002,

        /// <summary>
        /// This error is returned if the market parameters are null in Vallero configuration
        /// </summary>
        [ErrorDetails("ValleroConfiguration.Current.MarketConfiguration.Parameters is null", "")]
        MarketConfigParamtersIsNull = -11003,

        /// <summary>
        /// This error is returned if the store has never been activated as a default store.
        /// </summary>
        [ErrorDetails("Default store has never been activated.", "")]
        DefaultStoreHasNeverBeenActivated = -11004,

        /// <summary>
        /// This error is returned if the store has never been activated as a requested store.
        /// </summary>
        [ErrorDetails("Requested store has never been activated.", "")]
        RequestedStoreHasNeverBeenActivated = -11005,

        /// <summary>
        /// This error is returned if the request is not supported.
        /// </summary>
        [ErrorDetails("Request is not supported in VALLERO.", "")]
        NotSupportedRequest = -11006,

        #endregion VALLERO error codes - new ecpd service

        #region VALLERO error code -mime encryption

        /// <summary>
        /// This error is returned when no provider finds the security media type in the message
        /// </summary>
        [ErrorDetails("No security providers found in the current configuration", "")]
        InvalidSecurityProviders = -12000,

        /// <summary>
        /// This error is returned when no valid X509 certificate was found
        /// </summary>
        [ErrorDetails("No valid X509 certificate found", "")]
        NoValidX509Found = -12001,

        #endregion

        #region VALLERO Picking Error
        /// <summary>
        /// Restaurant does not accept Pickup ordes
        /// </summary>
        [ErrorDetails("Restaurant does not accept Pickup orders.", "")]
        PickupNotSupportedForRestaurant = -13000,

        /// <summary>
        /// There is no order which belongs to the given orderID
        /// </summary>
        [ErrorDetails("There is no order which belongs to the given OrderDisplayI", "")]
        InvalidOrderDisplayId = -13001,

        /// <summary>
        /// There is no OFC order ID which belongs to the given OFC order ID
        /// </summary>
        [ErrorDetails("There is no order details data which belongs to the given OFC order ID", "")]
        OrderDetailsDataNotFound = -13002,

        /// <summary>
        /// Restaurant does not accept Delivery orders
        /// </summary>
        [ErrorDetails("Restaurant does not accept Delivery orders.", "")]
        DeliveryNotSupportedForRestaurant = -13003,

        #endregion

        #region VALLERO Tasks

        /// <summary>
        /// This member has no ErrorDetails attribute, so no description text is attached to it.
        /// </summary>
        TaskWaitTimedOut = -14000,

        #endregion

        #region ValleroErrors
        /// <summary>
        /// This error is returned if publishing a resource is not successfull
        /// </summary>
        [ErrorDetails("Publishing a resource failed.", "")]
        PublishUnapprovedResource = -12000,

        /// <summary>
        /// This error is returned if any resource matching the given criterias are not found in db
        /// </summary>
        [ErrorDetails("Resource record not found.", "")]
        ResourceRecordNotFound = -12001,

        #endregion

        #region Rider Service Errors

        /// <summary>
        /// Rider Service could not retrive Rider Vendor.
        /// </summary>
        [ErrorDetails("Rider Service couldn't retrive vendor.", "")]
        VendorNotFound = -17000,

        /// <summary>
        /// Rider Service could not create a vendor with existing name.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with an existing name.", "")]
        VendorAlreadyExists = -17001,

        /// <summary>
        /// Rider Service could not create a vendor with invalid e-mail.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with an invalid e-mail address.", "")]
        VendorEmailInvalid = -17002,

        /// <summary>
        /// Rider Service could not create a vendor with long Name.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with long name.", "")]
        VendorNameTooLong = -17003,

        /// <summary>
        /// Rider Service could not create a vendor with long Phone.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with long phone.", "")]
        VendorPhoneTooLong = -17004,

        /// <summary>
        /// Rider Service could not create a vendor with long Address.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with long address.", "")]
        VendorAddressTooLong = -17005,

        /// <summary>
        /// Rider Service could not create a vendor with long Email.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a vendor with long address.", "")]
        VendorEmailTooLong = -17006,

        /// <summary>
        /// Rider Service could not create a vendor with invalid store number.
        /// </summary>
        [ErrorDetails("Pos number is invalid.", "")]
        InvalidPosNumber = -17007,


        /// <summary>
        /// There is a rider assigned to the vendor.
        /// </summary>
        [ErrorDetails("There is rider assigned to vendor.", "")]
        RiderAssignedToVendor = -17008,

        /// <summary>
        /// Rider Service could not retrive Rider.
        /// </summary>
        [ErrorDetails("Rider Service couldn't retrive rider.", "")]
        RiderNotFound = -17010,

        /// <summary>
        /// Rider Service could not create a rider with an existing loginname.
        /// </summary>
        [ErrorDetails("Rider Service couldn't create a rider with an existing login name.", "")]
        RiderAlreadyExists = -17011,

        /// <summary>
        /// Rider Service could not get riders artifact for batch create riders.
        /// </summary>
        [ErrorDetails("Rider Service couldn't get artifact for batch create riders.", "")]
        InvalidFileCacheKey = -17012,

        /// <summary>
        /// Rider Login Name is non uniques.
        /// </summary>
        [ErrorDetails("Non uniques Rider login name.", "")]
        NonUniqueLoginName = -17013,

        /// <summary>
        /// Rider Login Name is non determinable.
        /// </summary>
        [ErrorDetails("Rider Service couldn't determine Rider based on login name.", "")]
        NonDeterminableLoginName = -17014,

        /// <summary>
        /// Rider Service could not create rider 
        /// </summary>
        [ErrorDetails("Rider Service couldn't create Rider ", "")]
        RiderIsNotCreated = -17015,


        /// <summary>
        /// Rider Service could not update rider 
        /// </summary>
        [ErrorDetails("Rider Service couldn't update Rider ", "")]
        RiderIsNotUpdated = -17016,


        /// <summary>
        /// Rider Service rider does not meet min login name required length
        /// </summary>
        [ErrorDetails("Length of Rider login name is Invalid", "")]
        InvalidRiderLoginNameLength = -17017,


        /// <summary>
        /// Rider Service rider has an invalid login name. contains invalid chars.
        /// </summary>
        [ErrorDetails("Rider login name is Invalid", "")]
        InvalidRiderLoginName = -17018,


        /// <summary>
        /// Rider Service could not create a rider with short name.
        /// </summary>
        [ErrorDetails("Length of Rider name is Invalid.", "")]
        InvalidRiderNameLength = -17019,

        /// <summary>
        /// Rider Service could not create a rider with invalid Page Number.
        /// </summary>
        [ErrorDetails("Number of page is negative.", "")]
        NegativePageNumber = -17030,

        /// <summary>
        /// Rider Service could not create a rider with invalid Page Size.
        /// </summary>
        [ErrorDetails("Size of page is negative.", "")]
        NegativePageSize = -17031,

        /// <summary>
        /// Rider Service could not rider could not be found in RiderPasswordMapper.
        /// </summary>
        [ErrorDetails("Rider does not have password.", "")]
        RiderHasNoPassword = -17039,

        /// <summary>
        /// Rider authentication failed.
        /// </summary>
        [ErrorDetails("Rider authentication failed.", "")]
        RiderAutheticationFailed = -17040,

        /// <summary>
        /// Rider Service could not find rider in cache.
        /// </summary>
        [ErrorDetails("Rider not found in cache.", "")]
        RiderNotFoundInCache = -17041,

        /// <summary>
        /// Rider state is invalid
        /// </summary>
        [ErrorDetails("Requested rider state is invalid.", "")]
        InvalidRequestedRiderState = -17042,

        /// <summary>
        /// current state of rider is invalid
        /// </summary>
        [ErrorDetails("Rider state is invalid.", "")]
        InvalidRiderState = -17043,

        /// <summary>
        /// Rider has been created by different user and is not allowed to modify it.
        /// </summary>
        [ErrorDetails("Rider is created by different user.", "")]
        RiderCreateByDifferentUser = -17044,

        /// <summary>
        /// Login is impossible since rider is already logged in
        /// </summary>
        [ErrorDetails("Rider is already logged in.", "")]
        RiderAlreadyLoggedInAtLogin = -17045,

        /// <summary>
        /// Status change is impossible since rider is not logged in
        /// </summary>
        [ErrorDetails("Rider is not logged in.", "")]
        RiderNotLoggedInAtStatusChange = -17046,

        /// <summary>
        /// Requested status change is impossible for rider, not allowed
        /// </summary>
        [ErrorDetails("Rider status is not allowed at return from break.", "")]
        RiderNotAllowedStatusAtReturnFromBreak = -17047,

        /// <summary>
        /// Requested status change is impossible for rider, not allowed
        /// </summary>
        [ErrorDetails("Rider status is not allowed at go on break.", "")]
        RiderNotAllowedStatusAtGoOnBreak = -17048,

        /// <summary>
        /// Requested status change is impossible for rider, not allowed
        /// </summary>
        [ErrorDetails("Rider status is not allowed at log out.", "")]
        RiderNotAllowedStatusAtLogout = -17049,

        /// <summary>
        /// Login is impossible since the store number is not present in the store numbers in which the rider is authorized to login
        /// </summary>
        [ErrorDetails("Rider is not authorized to login this store.", "")]
        RiderNotAuthorizedToLoginStore = -17050,


        /// <summary>
        /// This is returned when the rider is logged in at another store during a state change.
        /// </summary>
        [ErrorDetails("The Rider is logged in anotherStore during state change.", "")]
        RiderLoggedInAnotherStoreOnStateChange = -17051,

        #endregion

        #region Redis errors

        /// <summary>
        /// The Redis codes have no ErrorDetails attribute.
        /// </summary>
        RedisWriteOrExpirationUpdateFailed = -18001,
        /// <summary>
        /// The connection to Redis was refused.
        /// </summary>
        RedisConnectionRefused = -18002,

        #endregion Redis errors

        #region http client errors

        /// <summary>
        /// The client-side codes from -18010 to -18013 have no description text.
        /// </summary>
        ClientValleroVersionNotSupported = -18010,

        /// <summary>
        /// This is an HTTP timeout.
        /// </summary>
        HttpTimeout = -18011,
        /// <summary>
        /// Parsing failed on a success response, on the client side.
        /// </summary>
        HttpSuccessParseExceptionOnClientSide = -18012,
        /// <summary>
        /// Parsing failed on a failure response, on the client side.
        /// </summary>
        HttpFailureParseExceptionOnClientSide = -18013,

        /// <summary>
        /// The name marks this as a base value for HTTP errors. HTTP failures may be derived from
        /// it by offset: 404 would give -19404, which lies below UserProfileDetailDataNotFound
        /// (-19500), so statuses from 500 upward reach that code's value.
        /// </summary>
        HttpErrorBase = -19000,
        #endregion

        #region Profile Protection
        /// <summary>
        /// The profile protection codes have no description text.
        /// </summary>
        UserProfileDetailDataNotFound = -19500,
        /// <summary>
        /// This is an error with the user profile claims.
        /// </summary>
        UserProfileClaimsError = -19501,
        #endregion Profile Protection



        #region EDM service Errors

        /// <summary>
        /// Estimate delivery time is not found 
        /// </summary>
        [ErrorDetails("StoreStatistics Service couldn't retrive estimate delivery time.", "")]
        EdmNotFound = -20000,
        #endregion

        #region UPS
        /// <summary>
        /// The UPS codes from -24001 to -24003 and -25001 mostly have no description text. Only
        /// StoreIsNotAcceptingOrders carries ErrorDetails.
        /// </summary>
        NoStoreAvailable = -24001,
        /// <summary>
        /// The default store properties for the hash were not found.
        /// </summary>
        DefaultStorePropertiesForHashNotFound = -24002,
        /// <summary>
        /// This is the only UPS code that carries description text.
        /// </summary>
        [ErrorDetails("Restaurant does not accept Delivery orders at the moment.", "")]
        StoreIsNotAcceptingOrders = -24003,
        /// <summary>
        /// This value is in the -25000 band, apart from the other UPS codes.
        /// </summary>
        LayoutForHashNotFound = -25001,
        #endregion

        #region DHS return values
        /// <summary>
        /// The DHS codes are listed as return values and use the range from -20001 to -20008, just
        /// below EdmNotFound (-20000).
        /// </summary>
        DHSExceptionWhileGettingOrderKey = -20001,
        /// <summary>
        /// This is an exception while getting the customer key.
        /// </summary>
        DHSExceptionWhileGettingCustomerKey = -20002,
        /// <summary>
        /// The order and customer data that came back is empty.
        /// </summary>
        DHSGetOFCOrderAndCustomerDataIsEmpty = -20003,
        /// <summary>
        /// The whole get failed because of an exception while getting the order key.
        /// </summary>
        DHSWholeGetFailedByExceptionWhileGettingOrderKey = -20004,
        /// <summary>
        /// The whole get failed because of an exception while getting the customer key.
        /// </summary>
        DHSWholeGetFailedByExceptionWhileGettingCustomerKey = -20005,
        /// <summary>
        /// The order history was not saved.
        /// </summary>
        DHSOrderHistoryIsNotSaved = -20006,
        /// <summary>
        /// This is for an order history filter that is not valid.
        /// </summary>
        DHSInvalidOrderHistoryFilter = -20007,
        /// <summary>
        /// This is for a business date format that is not valid.
        /// </summary>
        DHSInvalidBusinessDateFormat = -20008,

        #endregion

        #region Misc.
        /// <summary>
        /// The miscellaneous codes use their own bands, -26001 and -27000.
        /// </summary>
        ApplicationRightsError = -26001,
        /// <summary>
        /// This is an error during an LDAP search.
        /// </summary>
        LDAPSeachError = -27001,
        /// <summary>
        /// This blocks a second upgrade from starting while one is running.
        /// </summary>
        [ErrorDetails("There is already an upgrade in progress.", "")]
        UpgradeAlreadyInProgress = -27500,
        /// <summary>
        /// This is the opposite of the previous code: it is returned when an operation needs an
        /// upgrade to be running and none is.
        /// </summary>
        [ErrorDetails("There is no upgrade currently in progress.", "")]
        NoUpgradeCurrentlyInProgress = -27501,
        #endregion

        #region Middleware Errors

        /// <summary>
        /// The middleware codes run from -28000 to -28007.
        /// </summary>
        MiddlewareGenericError = -28000,
        /// <summary>
        /// The middleware was not found.
        /// </summary>
        MiddlewareNotFound = -28001,
        /// <summary>
        /// The middleware URL is not configured.
        /// </summary>
        MiddlewareUrlNotConfigured = -28002,
        /// <summary>
        /// The middleware URL is not a valid HTTP URL.
        /// </summary>
        MiddlewareInvalidHttpUrl = -28003,
        /// <summary>
        /// The middleware response is null, which is kept apart from an empty response (-28005).
        /// </summary>
        MiddlewareResponseIsNull = -28004,
        /// <summary>
        /// The middleware response is empty.
        /// </summary>
        MiddlewareResponseIsEmpty = -28005,
        /// <summary>
        /// The JWT token has expired, which is kept apart from a malformed or invalid token
        /// (-28007).
        /// </summary>
        JWTTokenExpired = -28006,
        /// <summary>
        /// The JWT token is invalid.
        /// </summary>
        JWTTokenInvalid = -28007,

        #endregion Middleware Errors

        #region Loyalty Middleware Errors

        /// <summary>
        /// This is a generic loyalty middleware error.
        /// </summary>
        LoyaltyMiddlewareGenericError = -28200,
        /// <summary>
        /// The loyalty membership numbers cannot be merged.
        /// </summary>
        LoyaltyMembershipNumbersCannotBeMerged = -29000,
        /// <summary>
        /// The customer has not opted in to loyalty.
        /// </summary>
        CustomerIsNotOptedInForLoyalty = -29001,
        #endregion

        /// <summary>
        /// This sits below every banded code, at -100000.
        /// </summary>
        [ErrorDetails("Invalid Sequence Number.", "")]
        InvalidSequenceNumber = -100000,
        
        /// <summary>
        /// The name marks this as the start of a range for social login Graph API authentication
        /// errors. It is ten million away from the next range start, so values offset from it stay
        /// clear of that start as long as the offsets are under 10,000,000.
        /// </summary>
        SocialLoginGraphAPIAuthenticationErrorCodeRangeStart = -10000000,
        /// <summary>
        /// This is the start of the range for other social login Graph API errors. It is ten
        /// million below the authentication range start.
        /// </summary>
        SocialLoginGraphAPIErrorCodeRangeStart = -20000000,

        /// <summary>
        /// -1000001234 is the lowest value in the enum. It is still above int.MinValue
        /// (-2147483648), so it fits in the int underlying type.
        /// </summary>
        [ErrorDetails("Execution timed out", "")]
        ExecutionTimeout = -1000001234,
        #region StoreStatistics

        /// <summary>
        /// The DOSS codes from -21001 to -21015 cover order state tracking and have no description
        /// text.
        /// </summary>
        DOSSOrderDoesNotExist = -21001,
        /// <summary>
        /// This is returned when the requested state change is not valid.
        /// </summary>
        DOSSInvalidStateChange = -21002,
        /// <summary>
        /// This is returned when the state is already set.
        /// </summary>
        DOSSStateIsAlreadySet = -21003,
        /// <summary>
        /// Saving the state change failed.
        /// </summary>
        DOSSSaveStateChangeError = -21004,
        /// <summary>
        /// The order state does not allow putting the order on hold.
        /// </summary>
        DOSSInvalidOrderStateForOnHold = -21005,
        /// <summary>
        /// This is returned when the order is not on hold.
        /// </summary>
        DOSSOrderIsNotOnHold = -21006,
        /// <summary>
        /// The order state does not allow assigning a rider.
        /// </summary>
        DOSSInvalidOrderStateForRiderAssignment = -21007,
        /// <summary>
        /// The list of assigned riders is empty.
        /// </summary>
        DOSSAssignedRidersAreEmpty = -21008,
        /// <summary>
        /// This is returned when the order has been faxed.
        /// </summary>
        DOSSOrderIsFaxed = -21009,
        /// <summary>
        /// A state change is already in progress for this order.
        /// </summary>
        DOSSStateChangeIsInProgress = -21010,
        /// <summary>
        /// The list of missing time sequences is empty.
        /// </summary>
        DOSSMissingTimeSeqsListIsEmpty = -21011,
        /// <summary>
        /// Saving the suspended message failed.
        /// </summary>
        DOSSSaveSuspendedMessageError = -21012,
        
        /// <summary>
        /// The change was not found in Cassandra.
        /// </summary>
        DOSSChangeIsNotFoundInCassandra = -21013,
        /// <summary>
        /// A rider must be assigned before this state change can happen.
        /// </summary>
        DOSSStateChangeIsNotAllowedWithoutRiderAssignment = -21014,
        /// <summary>
        /// This is for order tracking criteria that are not valid.
        /// </summary>
        DOSSInvalidOrderTrackingCriteria = -21015,

        #endregion

        #region StartOrderAccepting

        /// <summary>
        /// The order-accepting codes run from -22001 to -22005.
        /// </summary>
        SAOInformationNotExistsForStore = -22001,
        /// <summary>
        /// Starting to accept orders failed.
        /// </summary>
        StartAcceptingOrdersFailed = -22002,
        /// <summary>
        /// Stopping order acceptance failed.
        /// </summary>
        StopAcceptingOrdersFailed = -22003,
        /// <summary>
        /// Changing the store status while stopping order acceptance failed.
        /// </summary>
        StoreStatusChangeOnStopAcceptingOrdersChangeFailed = -22004,
        /// <summary>
        /// This is returned when the status that was sent does not match while resolving an
        /// exceptional store status.
        /// </summary>
        ResolveExceptionalStoreStatusSentStatusDoesNotMatch = -22005,

        #endregion StartOrderAccepting

        #region DisplaySettings
        /// <summary>
        /// This is for display settings JSON that is not valid.
        /// </summary>
        UPSInvalidDisplaySettingsJson = -23001,
        /// <summary>
        /// No applicable display setting was found.
        /// </summary>
        UPSApplicableDisplaySettingIsNotFound = -23002,

        #endregion DisplaySettings

        #region NodeJS
        /// <summary>
        /// The NodeJS codes use the band from -9000 to -9006, between the offers codes at -8xxx and
        /// the new ecpd service codes at -11xxx.
        /// </summary>
        [ErrorDetails("Timeout error while communicating with the Session Service", "")]
        NodeJSToSessionServiceTimeout = -9000,
        /// <summary>
        /// This is a timeout while talking to the Mobile Service.
        /// </summary>
        [ErrorDetails("Timeout error while communicating with the Mobile Service", "")]
        NodeJSToMobileServiceTimeout = -9001,
        /// <summary>
        /// This is the header variant of the market check. The URL variant is -9004.
        /// </summary>
        [ErrorDetails("The marketId/marketName/ what the header contains is not in the supported markets by NodeJS", "")]
        NodeJSWrongMarketIdInHeader = -9002,
        /// <summary>
        /// This is a timeout in OFG while talking to a service.
        /// </summary>
        [ErrorDetails("Timeout error in ofg communicating with a Service", "")]
        NodeJSOFGToServiceTimeout = -9003,
        /// <summary>
        /// This is the URL variant of the market check. The header variant is -9002.
        /// </summary>
        [ErrorDetails("The marketId/marketName what the url contains is not in the supported markets by NodeJS", "")]
        NodeJSWrongMarketIdInUrl = -9004,
        /// <summary>
        /// The application right has not been granted.
        /// </summary>
        [ErrorDetails("Application right is not granted", "")]
        NodeJSApplicationRightIsNotGranted = -9005,
        /// <summary>
        /// This last member has no trailing comma. A member added after it needs one added here.
        /// </summary>
        [ErrorDetails("User has no right to access the store", "")]
        NodeJSStoreIsNotAssignedToUser = -9006
        #endregion NodeJS
    }
}
