/*
 * Two enums: CardScheme lists card networks, and PaymentResult names each host response code with
 * the code itself as the value. Casting the parsed three-digit text gives the name, e.g.
 * (PaymentResult)int.Parse("116") is Not_sufficient_funds. A parsed code that isn't listed still
 * casts, but to an unnamed value.
 */
namespace BellaRen
{
    public enum CardScheme
    {
        /// <summary>
        /// SPAN is 0 and so the default value. An unset CardScheme, such as the CardType of a fresh
        /// PaymentInfo, reads as SPAN, not Unknown.
        /// </summary>
        SPAN,
        VISA,
        MasterCard,
        AmericanExpress,
        DinersClub,
        Unknown,
        Maestro,
        Electron
    }

    public enum PaymentResult
    {
        /// <summary>
        /// Approved is 0, the enum default. A PaymentResult that was never assigned, such as the
        /// Result of a fresh PaymentInfo, reads as Approved.
        /// </summary>
        Approved = 000,
        Honour_with_identification = 001,
        Approved_VIP = 003,
        Approved_update_ICC = 007,
        /// <summary>
        /// C# has no octal literals, so 087 and 089 are decimal 87 and 89. The leading zeros only
        /// match the three-digit code text.
        /// </summary>
        Offline_Approved = 087,
        Unable_to_go_On_line_Off_line_approved = 089,
        Do_not_honour100 = 100,
        Expired_card = 101,
        Suspected_fraud = 102,
        Card_acceptor_contact_acquirer = 103,
        Restricted_card = 104,
        Card_acceptor_call_acquirer_security_department = 105,
        Allowable_PIN_tries_exceeded = 106,
        Refer_to_card_issuer = 107,
        Refer_to_card_issuer_special_conditions = 108,
        Invalid_merchant = 109,
        Invalid_amount = 110,
        Invalid_card_number = 111,
        PIN_data_required = 112,
        No_account_of_type_requested = 114,
        Requested_function_not_supported = 115,
        Not_sufficient_funds = 116,
        Incorrect_PIN = 117,
        No_card_record = 118,
        Transaction_not_permitted_to_cardholder = 119,
        Transaction_not_permitted_to_terminal = 120,
        Exceeds_withdrawal_amount_limit = 121,
        Security_violation = 122,
        Exceeds_withdrawal_frequency_limit = 123,
        Card_not_effective = 125,
        Invalid_PIN_block = 126,
        PIN_length_error = 127,
        PIN_key_synch_error = 128,
        Suspected_counterfeit_card = 129,
        Invalid_date = 182,
        Cryptographic_error_found_in_PIN_or_CVV = 183,
        Incorrect_CVV = 184,
        Unable_to_verify_PIN = 185,
        Offline_declined = 188,
        Unable_to_go_online_Offline_declined = 190,
        /// <summary>
        /// Codes whose meaning repeats in the 1xx and 2xx ranges carry the number in the name,
        /// since member names must be unique while the values differ.
        /// </summary>
        Do_not_honour200 = 200,
        Expired_card201 = 201,
        Suspected_fraud202 = 202,
        Card_acceptor_contact_acquirer203 = 203,
        Restricted_card204 = 204,
        Card_acceptor_call_acquirer_security_department205 = 205,
        Allowable_PIN_tries_exceeded206 = 206,
        Special_conditions = 207,
        Lost_card = 208,
        Stolen_card = 209,
        Suspected_counterfeit_card210 = 210,
        Accepted = 400,
        Invalid_transaction = 902,
        Reenter_transaction = 903,
        Format_error = 904,
        Cutover_in_process = 906,
        Card_issuer_or_switch_inoperative = 907,
        Transaction_destination_cannot_be_found_for_routing = 908,
        System_malfunction = 909,
        Card_issuer_signed_off = 910,
        Card_issuer_timed_out = 911,
        Card_issuer_unavailable = 912,
        Duplicate_transmission = 913,
        Not_able_to_trace_back_to_original_transaction = 914,
        Reconciliation_cutover_or_checkpoint_error = 915,
        MAC_incorrect = 916,
        MAC_key_sync = 917,
        No_communication_keys_available_for_use = 918,
        Encryption_key_sync_error = 919,
        Security_software_hardware_error_try_again = 920,
        Security_software_hardware_error_no_action = 921,
        Message_number_out_of_sequence = 922,
        Request_in_progress = 923,
        Unknown_terminal = 940,
        Invalid_Reconciliation_Date = 942,

         /// <summary>
         /// 1000 lies outside the three-digit range, so it never matches a parsed response code.
         /// </summary>
         NoCardReaded=1000
        


    }



}
