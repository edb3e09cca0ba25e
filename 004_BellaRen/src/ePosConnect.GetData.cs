/*
 * Decodes the hex text held in the data field, a string of space-separated two-character byte
 * tokens read from a payment terminal, and turns it into one pipe-separated result string for the
 * caller. getData splits data on the DF token and treats each later part as a tagged field: tag
 * token, length token, then value tokens. It copies the decoded values into the class's shared
 * fields and returns the full transaction record only once every field the completion check needs
 * has the required length. Frames kept out of that path, by their leading bytes or by having no DF
 * token, are matched as status events, terminal ID replies, settings replies or merchant
 * information replies, each with its own coded return string. The static masking helpers hide card
 * number and expiry digits before anything is written to the log files, while the returned record
 * keeps the unmasked values.
 */
using System;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Permissions;
using System.Security;
using System.Timers;

namespace BellaRen
{
    public partial class ePosConnect
    {
        /// <summary>
        /// Parses the current contents of data and returns one string that callers tell apart by
        /// prefix or shape: "" when there is nothing to report or the transaction is still
        /// incomplete, "3004|..." for busy, "3005|..." for available, "3006|" plus a terminal ID,
        /// "3007|" plus merchant text and a newline, a "True|False|19200"-style settings triple, a
        /// "&lt;code&gt;|&lt;label&gt;|&lt;header&gt;" status event, or the fourteen-field record
        /// of a finished transaction. It takes no arguments and reads and writes many instance
        /// fields, data included, so each call depends on what earlier calls left behind.
        /// </summary>
        public string getData()
        {
            // Any exception that no inner catch handles, such as a token that is not hex or an
            // index past the end of a split array, reaches the catch at the end and makes the call
            // return an empty string, the same result as an empty or incomplete frame. That catch
            // does not clear data, so whether the frame is seen again depends on whether the
            // failing branch had already cleared it.
            try
            {
                // hexaFormat keeps the frame exactly as it was on entry, before any of the
                // branches below clear data to an empty string.
                hexaFormat = data;

                // Worked example: "01 00 05 DF 02 04 31 32 33 34 DF 27 ..." splits into BuffArr[0]
                // = "01 00 05 " and BuffArr[1] = " 02 04 31 32 33 34 ". Splitting such a part on
                // spaces gives an empty first element, the tag at index 1, the length token at
                // index 2 and value tokens from index 3, and the trailing space adds an empty last
                // element; this is why most field loops start at 3 and skip "". BuffArr is taken
                // before the checks below, so clearing data does not change it.
                BuffArr = data.Split(new string[] { "DF" }, StringSplitOptions.None);

                // No Data Return
                if (data.Length == 2 || data.Length == 3 || data.Length == 4)
                {
                    // A frame of two to five characters holds one or two tokens, for example "01"
                    // or "01 00", and carries no field to decode, so data is cleared. The method
                    // does not return here: it goes on with BuffArr taken from the uncleared
                    // frame, which for input this short has no DF part and ends in the last branch
                    // with an empty result.
                    data = "";
                }
                else if (data.Length == 5)
                {
                    data = "";
                }
                else
                {
                    // The token run 00 01 06 07 anywhere in a longer frame means busy: data is
                    // cleared so the frame is not parsed again, errorrmsg gets the same text as
                    // the return value, and the call ends before any field is decoded.
                    if (data.Contains("00 01 06 07"))
                    {
                        data = "";
                        errorrmsg = "3004|The Terminal Busy";
                        LogsMaker("", errorrmsg);
                        return "3004|The Terminal Busy";
                    }

                    if (data.Length > 5)
                    {
                        if (data.Contains("00 01 06 07"))
                        {
                            data = "";
                            errorrmsg = "3004|The Terminal Busy";
                            LogsMaker("", errorrmsg);
                            return "3004|The Terminal Busy";
                        }

                        // A DF 85 field anywhere in a frame longer than five characters returns
                        // the available code at once, so any other fields that arrived in the same
                        // frame are dropped together with it when data is cleared.
                        if (data.Contains("DF 85"))
                        {
                            data = "";
                            errorrmsg = "3005|Terminal Available";
                            LogsMaker("", errorrmsg);
                            return "3005|Terminal Available";
                        }
                    }
                }

                // Data Recieved

                if (BuffArr.Length >= 2 && !IsTerminalIdOrMerchantReply(data, BuffArr[0]))
                {
                    // Reached only when data has at least one DF part and is not a terminal ID or
                    // merchant reply. Each part after BuffArr[0] is one tagged field, visited in
                    // the order it arrived. Most branches reset only the field they fill, so a tag
                    // missing from this frame leaves the value stored by an earlier call, and the
                    // completion check after the loop counts those earlier values too. A tag that
                    // matches no branch is tested against the settings header and the 85 tag and
                    // is otherwise skipped.
                    for (int n = 1; n < BuffArr.Length; n++)
                    {


                        // Card Number
                        string[] hexValuesSplit = BuffArr[n].Split(' ');

                        // Tag 02: each value token is read as a hex byte and turned into the
                        // character with that code point, so "34 35" adds "45". The length token
                        // at index 2 is not used; the value runs to the end of the part. The
                        // completion check needs more than ten characters here.
                        if (hexValuesSplit[1] == "02")
                        {
                            CardNumber = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    CardNumber += stringValue;
                                }
                            }

                            // Only the masked form reaches the log; CardNumber itself keeps every
                            // digit, and the finished record returns it unmasked.
                            LogsMaker("Card Number", MaskCardNumber(CardNumber));
                        }
                        // Card Holder Name

                        else if (hexValuesSplit[1] == "96")
                        {
                            Card_Holder_Name = "";

                            var length = hexValuesSplit[2];

                            // Tag 96 is the one field whose loop is bounded by the length token,
                            // parsed as hex: j runs from 3 to num - 1, so a length of 0A (ten)
                            // reads the tokens at indexes 3 to 9, seven characters. A length
                            // larger than the part's element count runs the index past the array,
                            // and the outer catch returns an empty string.
                            int num = int.Parse(length, System.Globalization.NumberStyles.HexNumber);

                            for (int j = 3; j < num; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    Card_Holder_Name += stringValue;
                                }
                            }

                            // Card_Holder_Name is stored and logged but takes part neither in the
                            // completion check nor in the returned record.
                            LogsMaker("Card Holder name :", Card_Holder_Name);
                        }
                        // Amount
                        else if (hexValuesSplit[1] == "04")
                        {
                            Amount = "";
                            // Amount tokens are copied as text, not converted from hex: "00 00 12
                            // 34" gives "00001234". Convert.ToDecimal then reads that as a decimal
                            // number, so a token holding a letter from A to F throws and the outer
                            // catch ends the call with an empty string.
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    Amount += hexValuesSplit[j];
                                }
                            }

                            // Dividing by 100 turns minor units into a two-decimal string: 1234
                            // becomes "12.34". The custom format "#.00" prints no digit before the
                            // point when the integer part is zero, so 50 becomes ".50" and 0
                            // becomes ".00".
                            string amount = string.Format("{0:#.00}", Convert.ToDecimal(Amount) / 100);


                            // The parse serves as a test for that missing integer part:
                            // ".50".Split('.') gives an empty first element, int.Parse rejects it,
                            // and the catch prefixes a zero to give "0.50". When the integer part
                            // is present the parse succeeds and amount stays as formatted.
                            try
                            {
                                string[] amum = amount.Split('.');
                                int num1 = int.Parse(amum[0]);
                            }
                            catch
                            {
                                amount = "0" + amount;
                            }

                            // The raw digit string is logged before Amount is overwritten with the
                            // formatted text, so the log shows "00001234" while Amount, the record
                            // and the repeat log show "12.34".
                            LogsMaker("Amount :", Amount);
                            Amount = amount;

                        }
                        // Trace Number
                        else if (hexValuesSplit[1] == "0B")
                        {
                            // Tag 0B is decoded character by character like the card number.
                            // TraceNumber is not part of the completion check but goes into the
                            // record and into every log line.
                            TraceNumber = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    TraceNumber += stringValue;
                                }
                            }

                            LogsMaker("TraceNumber : ", TraceNumber);
                        }

                        // DateTime
                        else if (hexValuesSplit[1] == "0C")
                        {
                            DateTime1 = "";
                            // Tokens are paired into slots 0, 2, 4, 6, 8 and 10 of a twelve-slot
                            // array; the odd slots stay null and are never read.
                            string[] DateTimeValues = new string[12];
                            int chk = 0;

                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    // chk counts only non-empty tokens: an even count opens a slot
                                    // with the first character of a pair, and an odd count appends
                                    // the second character to the slot just before it. A
                                    // thirteenth token would write slot 12 and throw, ending the
                                    // call through the outer catch with an empty string.
                                    if (chk % 2 == 0)
                                    {
                                        if(stringValue != null)
                                        DateTimeValues[chk] = stringValue;
                                    }
                                    else
                                    {

                                        if (stringValue != null)
                                            DateTimeValues[chk - 1] += stringValue;
                                    }

                                    chk++;
                                }

                            }

                            // The first three pairs are written in reverse order, then a space,
                            // then the last three pairs in order. Worked example: twelve tokens
                            // decoding to "010224153045" fill slot 0 = "01", 2 = "02", 4 = "24", 6
                            // = "15", 8 = "30", 10 = "45" and give "240201 153045", thirteen
                            // characters, which passes both DateTime1 length tests in the
                            // completion check. Missing pairs are null and add nothing.
                            DateTime1 = DateTimeValues[4] + DateTimeValues[2] + DateTimeValues[0] + " " + DateTimeValues[6] + DateTimeValues[8] + DateTimeValues[10];

                            LogsMaker("Date & Time ", DateTime1);
                        }


                        // CardExpirationDate
                        else if (hexValuesSplit[1] == "0E")
                        {
                            CardExpirationDate = "";
                            // Unlike most tags, the expiry tokens are kept as their raw hex text,
                            // not converted to characters, and paired two tokens per slot.
                            string[] cardExpirationValues = new string[4];
                            int chk = 0;

                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    var returnValue = hexValuesSplit[j];
                                    if (chk % 2 == 0)
                                    {
                                        if (returnValue != null)
                                            cardExpirationValues[chk] = returnValue;
                                    }
                                    else
                                    {
                                        if (returnValue != null)
                                            cardExpirationValues[chk - 1] += returnValue;
                                    }

                                    chk++;
                                }

                            }

                            // Only slot 0, the first two tokens, is used: "25 12" gives "2512" and
                            // then "25/12". With fewer than two value tokens slot 0 is null or
                            // shorter than four characters, and a fifth token would write slot 4
                            // of the four-slot array; either way an exception is thrown and the
                            // outer catch returns an empty string.
                            CardExpirationDate = cardExpirationValues[0][0].ToString() + cardExpirationValues[0][1].ToString() + "/" + cardExpirationValues[0][2].ToString() +
                                cardExpirationValues[0][3].ToString();

                            LogsMaker("Card Expiry Date ", MaskExpirationDate(CardExpirationDate));
                        }

                        // RRN
                        else if (hexValuesSplit[1] == "25")
                        {
                            // Tag 25 is decoded like the card number; RRN needs at least nine
                            // characters for the completion check.
                            RRN = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    RRN += stringValue;
                                }
                            }

                            LogsMaker("RRN", RRN);
                        }

                        // CardSchemeType
                        else if (hexValuesSplit[1] == "82")
                        {
                            CardType = "";
                            // The two tokens after the length are joined as text, so "50 31" gives
                            // "5031"; a part with fewer than five elements throws and ends the
                            // call. CardType is exactly four characters at this point, so each
                            // Contains test below acts as an equality test.
                            CardType = hexValuesSplit[3] + hexValuesSplit[4];
                            // Each matched code replaces CardType with a fixed label, which goes
                            // into the record and log lines, and sets cardNameEn and cardNameAr,
                            // which this method does not read. When no code matches, CardType
                            // keeps the four raw hex characters and both name fields keep whatever
                            // they held before.
                            if (CardType.Contains("5031"))
                            {
                                CardType = "P1–SPAN";
                                cardNameEn = "mada";
                                cardNameAr = "مدى";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("5643"))
                            {
                                CardType = "VC-VISA";
                                cardNameEn = "VISA";
                                cardNameAr = "فيزا";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("5644"))
                            {
                                CardType = "Electron";
                                cardNameEn = "Electron";
                                cardNameAr = "الكترون";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("4D43"))
                            {
                                CardType = "MC-Master Card";
                                cardNameEn = "Master Card";
                                cardNameAr = "ماستر كارد";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("444D"))
                            {
                                CardType = "DM-Maestro";
                                cardNameEn = "Maestro";
                                cardNameAr = "مايسترو";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("4158"))
                            {
                                CardType = "AX-American Express";
                                cardNameEn = "American Express";
                                cardNameAr = "اميريكان اكسبرس";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("474E"))
                            {
                                CardType = "GN-GCCNET";
                                cardNameEn = "GN-GCCNET";
                                cardNameAr = "الشبكة الخليجية";

                                LogsMaker("Card Scheme", CardType);
                            }

                            else if (CardType.Contains("5550"))
                            {
                                CardType = "Union Pay";
                                cardNameEn = "Union Pay";
                                cardNameAr = "يونيون باي";

                                LogsMaker("Card Scheme", CardType);
                            }
                        }

                        // Auth Response
                        else if (hexValuesSplit[1] == "26")
                        {
                            // Tag 26 drops every 00 token before decoding, so zero padding adds no
                            // character; AuthResponse needs more than five characters for the
                            // completion check.
                            AuthResponse = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    if (hexValuesSplit[j] != "00")
                                    {
                                        // Convert the number expressed in base-16 to an integer.
                                        int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                        // Get the character corresponding to the integral value.
                                        string stringValue = Char.ConvertFromUtf32(value);
                                        AuthResponse += stringValue;
                                    }

                                }
                            }

                            LogsMaker("Auth Response", AuthResponse);
                        }
                        // MerchantINFO - Terminal info
                        else if (hexValuesSplit[1] == "91")
                        {
                            MerchantINFO = "";
                            // Tag 91 text is split on the token 7C, not on spaces; each piece is
                            // decoded on its own and ends up as one '|'-terminated entry in
                            // MerchantINFO.
                            string[] CardNumberData1 = BuffArr[n].Split(new string[] { "7C" }, StringSplitOptions.None);

                            for (int k = 0; k < CardNumberData1.Length; k++)
                            {
                                // Encoding.ASCII turns every byte above 7F into '?', so a piece
                                // whose decoded text contains "??" holds at least two adjacent
                                // such bytes, as multi-byte text does. Those pieces, apart from
                                // the first, are passed to MerInfo instead of being read as ASCII.
                                byte[] buff1 = FromHex(CardNumberData1[k]);
                                string merInfo;

                                if (!System.Text.Encoding.ASCII.GetString(buff1).Contains("??"))
                                {
                                    if (k == 0)
                                    {
                                        // The first piece still starts with the empty element, the
                                        // tag and the length token, so it is rebuilt from index 3
                                        // and only the value bytes are decoded.
                                        string[] hexValuesSplit1 = CardNumberData1[k].Split(' ');
                                        string value = "";
                                        for (int l = 3; l < hexValuesSplit1.Length; l++)
                                        {
                                            value = value + " " + hexValuesSplit1[l];
                                        }
                                        merInfo = System.Text.Encoding.ASCII.GetString(FromHex(value));
                                    }
                                    else
                                        merInfo = System.Text.Encoding.ASCII.GetString(buff1);
                                }
                                else
                                {
                                    // In the "??" path the first piece is rebuilt from index 4,
                                    // one token later than in the plain path, and is still decoded
                                    // as ASCII rather than through MerInfo.
                                    if (k == 0)
                                    {
                                        string[] hexValuesSplit1 = CardNumberData1[k].Split(' ');
                                        string value = "";
                                        for (int l = 4; l < hexValuesSplit1.Length; l++)
                                        {
                                            value = value + " " + hexValuesSplit1[l];
                                        }
                                        merInfo = System.Text.Encoding.ASCII.GetString(FromHex(value));
                                    }
                                    else
                                        merInfo = MerInfo(CardNumberData1[k]);
                                }

                                // Every piece is followed by '|', so seven pieces give
                                // "a|b|c|d|e|f|g|", and the split below yields eight entries, the
                                // last one empty.
                                MerchantINFO = MerchantINFO + merInfo + "|";
                            }

                            // terminalInformation receives the whole joined text before it is
                            // split into the separate merchant fields.
                            terminalInformation = MerchantINFO;

                            try
                            {
                                // Entries are taken by position: index 0 goes to SoftwareV and
                                // indexes 1 to 6 to the name, address and city fields in the order
                                // assigned. With fewer than seven entries the index throws inside
                                // this try; the empty catch keeps the fields already assigned,
                                // skips the log, and the field loop goes on.
                                string[] merInfoString = MerchantINFO.Split('|');
                                SoftwareV = merInfoString[0];
                                MerchantNameEn = merInfoString[1];
                                MerchantNameAR = merInfoString[2];
                                MerchantAddressAR = merInfoString[3];
                                MerchantAddressEn = merInfoString[4];
                                MerchantCityEn = merInfoString[5];
                                MerchantCityAR = merInfoString[6];

                                LogsMaker("Merchant Details", merInfoString.ToString());
                            }
                            catch
                            {

                            }
                        }

                        // Response Code
                        else if (hexValuesSplit[1] == "27")
                        {
                            // Tag 27 is decoded like the card number; the completion check needs
                            // ResponseCode to be exactly three characters, so two or four
                            // characters keep the transaction incomplete.
                            ResponseCode = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    ResponseCode += stringValue;
                                }
                            }

                            LogsMaker("Response Code", ResponseCode);
                        }
                        // Response Discription
                        else if (hexValuesSplit[1] == "28")
                        {
                            ResponseDescription = "";
                            // Tag 28 is split on 7C like tag 91, with one difference: a piece
                            // containing "??" goes to MerInfo even when it is the first piece, so
                            // its tag and length tokens are passed along with it.
                            string[] CardNumberData1 = BuffArr[n].Split(new string[] { "7C" }, StringSplitOptions.None);
                            ResponseDescription = "";

                            for (int k = 0; k < CardNumberData1.Length; k++)
                            {
                                byte[] buff1 = FromHex(CardNumberData1[k]);
                                string merInfo;

                                if (!System.Text.Encoding.ASCII.GetString(buff1).Contains("??"))
                                {
                                    if (k == 0)
                                    {
                                        string[] hexValuesSplit1 = CardNumberData1[k].Split(' ');
                                        string value = "";
                                        for (int l = 3; l < hexValuesSplit1.Length; l++)
                                        {
                                            value = value + " " + hexValuesSplit1[l];
                                        }
                                        merInfo = System.Text.Encoding.ASCII.GetString(FromHex(value));
                                    }

                                    else
                                        merInfo = System.Text.Encoding.ASCII.GetString(buff1);
                                }
                                else
                                    merInfo = MerInfo(CardNumberData1[k]);

                                ResponseDescription = ResponseDescription + merInfo + "|";
                            }

                            try
                            {
                                // Four entries are taken by position into TransactionResultAr,
                                // TransactionResultEng, ResponseDescriptionAr and
                                // ResponseDescriptionEng. Fewer than four entries throw inside
                                // this try, and the catch keeps the ones already set.
                                string[] merInfoString = ResponseDescription.Split('|');
                                TransactionResultAr = merInfoString[0];
                                TransactionResultEng = merInfoString[1];
                                ResponseDescriptionAr = merInfoString[2];
                                ResponseDescriptionEng = merInfoString[3];

                                LogsMaker("Response Descirtipn", ResponseDescriptionEng);
                            }
                            catch
                            {

                            }
                        }

                        // Terminal ID
                        else if (hexValuesSplit[1] == "29")
                        {
                            TerminalID = "";
                            // Tag 29: k walks from index 3 up to, but not including, the last
                            // element of the split, which for a part followed by a space is the
                            // empty string after it. j counts only conversions that succeed,
                            // because j++ sits after the conversion inside the try; a token that
                            // throws is skipped without counting. At most sixteen characters are
                            // kept, and the completion check needs at least seven.
                            for (int j = 1, k = 3; k < hexValuesSplit.Length - 1; k++)
                            {
                                try
                                {
                                    if (j <= 16)
                                    {
                                        // Convert the number expressed in base-16 to an integer.
                                        int value = Convert.ToInt32(hexValuesSplit[k], 16);
                                        // Get the character corresponding to the integral value.
                                        string stringValue = Char.ConvertFromUtf32(value);
                                        TerminalID += stringValue;
                                    }
                                    j++;
                                }
                                catch
                                {

                                }

                            }
                            LogsMaker("Terminal ID", TerminalID);
                        }


                        // Transaction Type
                        else if (hexValuesSplit[1] == "30")
                        {
                            try
                            {
                                // Tag 30 builds a local string and copies it to
                                // this.transactionType only after every token converted; a bad
                                // token leaves the field as it was, because the catch skips both
                                // the log and the assignment.
                                string transactionType = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    if (hexValuesSplit[j] != "")
                                    {
                                        string stringValue = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                        transactionType += stringValue;
                                    }
                                }

                                LogsMaker("Transcation Type", transactionType);
                                this.transactionType = transactionType;
                            }
                            catch
                            {

                            }
                        }

                        // Terminal ID
                        else if (hexValuesSplit[1] == "83")
                        {
                            // Tag 83 decodes exactly like tag 29 into the same TerminalID, so when
                            // both arrive the one later in the frame wins.
                            TerminalID = "";
                            for (int j = 1, k = 3; k < hexValuesSplit.Length - 1; k++)
                            {
                                try
                                {
                                    if (j <= 16)
                                    {
                                        // Convert the number expressed in base-16 to an integer.
                                        int value = Convert.ToInt32(hexValuesSplit[k], 16);
                                        // Get the character corresponding to the integral value.
                                        string stringValue = Char.ConvertFromUtf32(value);
                                        TerminalID += stringValue;
                                    }
                                    j++;
                                }
                                catch
                                {

                                }
                            }

                            LogsMaker("Terminal ID", TerminalID);
                        }


                        // Merchant Id
                        else if (hexValuesSplit[1] == "2A")
                        {
                            // Tag 2A is decoded like the card number; MerchantID needs at least
                            // nine characters for the completion check.
                            MerchantID = "";

                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    MerchantID += stringValue;
                                }
                            }

                            LogsMaker("Merchant ID", MerchantID);
                        }



                        // Additional Amount
                        else if (hexValuesSplit[1] == "36")
                        {
                            // Each value token adds two digits, so the completion check's need for
                            // more than five characters means at least three tokens.
                            AdditinalAmount = "";
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {
                                    // Each token is parsed as a decimal int and not as hex, then
                                    // written back as two digits: "05" adds "05" and "12" adds "12". A
                                    // token that contains A to F throws and ends the call through
                                    // the outer catch.
                                    int returnValue = int.Parse(hexValuesSplit[j]);
                                    string chracter = returnValue.ToString("00");
                                    AdditinalAmount += chracter;
                                }
                            }

                            LogsMaker("Additional Amount", AdditinalAmount);
                        }

                        // ECR
                        else if (hexValuesSplit[1] == "81")
                        {
                            ECRNumber = "";
                            string test = "";
                            int chk = 0;
                            // Tag 81 counts every non-empty token in chk but converts only the
                            // first sixteen, so longer values are cut to sixteen characters.
                            // ECRNumber is assigned after the loop and the log, so it changes only
                            // when the whole part decoded.
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {

                                    if (chk < 16)
                                    {
                                        // Convert the number expressed in base-16 to an integer.
                                        int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                        // Get the character corresponding to the integral value.
                                        string stringValue = Char.ConvertFromUtf32(value);
                                        test += stringValue;
                                    }
                                    chk++;
                                }
                            }

                            LogsMaker("ECR", test);
                            ECRNumber = test;
                        }

                        // TRANS TYPE
                        else if (hexValuesSplit[1] == "84")
                        {
                            // Tag 84: the text is compared with "200000" and "000000" after each
                            // added character and again after the loop, so six tokens decoding to
                            // "200000" become "Refund" and six decoding to "000000" become
                            // "Purchase"; any other value stays as decoded, up to sixteen
                            // characters.
                            TransType = "";
                            int chk = 0;
                            for (int j = 3; j < hexValuesSplit.Length; j++)
                            {
                                if (hexValuesSplit[j] != "")
                                {

                                    if (chk < 16)
                                    {
                                        // Convert the number expressed in base-16 to an integer.
                                        int value = Convert.ToInt32(hexValuesSplit[j], 16);
                                        // Get the character corresponding to the integral value.
                                        string stringValue = Char.ConvertFromUtf32(value);
                                        TransType += stringValue;
                                    }
                                    if (TransType == "200000")
                                        TransType = "Refund";
                                    else if (TransType == "000000")
                                        TransType = "Purchase";
                                    chk++;

                                }
                            }

                            if (TransType == "200000")
                                TransType = "Refund";
                            else if (TransType == "000000")
                                TransType = "Purchase";

                            LogsMaker("Transcation Type", TransType);

                        }


                        // Bank ID
                        else if (hexValuesSplit[1] == "87")
                        {
                            // Tag 87: Bank_ID is reset inside the try and then filled token by
                            // token; a token that fails to convert ends the loop through the
                            // catch, keeping the characters read so far, and the log below still
                            // runs.
                            try
                            {
                                Bank_ID = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    if (hexValuesSplit[j] != "")
                                    {
                                        string stringValue = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                        Bank_ID += stringValue;
                                    }
                                }
                            }
                            catch
                            {

                            }

                            LogsMaker("Bank ID", Bank_ID);
                        }

                        // MCC
                        else if (hexValuesSplit[1] == "88")
                        {
                            // Tag 88 follows the same pattern as tag 87: a bad token stops the
                            // loop and MCC keeps its partial text.
                            try
                            {
                                MCC = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    if (hexValuesSplit[j] != "")
                                    {
                                        string stringValue = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                        MCC += stringValue;
                                    }
                                }
                            }
                            catch
                            {

                            }

                            LogsMaker("MCC", MCC);
                        }

                        // Terminal Model
                        else if (hexValuesSplit[1] == "39")
                        {
                            try
                            {
                                // Tag 39: the decoded code is matched exactly against "01" to
                                // "07", each mapped to a fixed model name. TerminalModel is reset
                                // before the loop, so an unknown code, or a token that fails to
                                // convert, leaves it empty and the log shows an empty value.
                                TerminalModel = "";
                                string terminalModel = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    if (hexValuesSplit[j] != "")
                                    {
                                        string stringValue = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                        terminalModel += stringValue;
                                    }
                                }

                                if (terminalModel == "01")
                                {
                                    TerminalModel = "Spectra T1000";
                                }
                                else if (terminalModel == "02")
                                {
                                    TerminalModel = "Spectra T300";
                                }
                                else if (terminalModel == "03")
                                {
                                    TerminalModel = "VeriFone VX675";
                                }
                                else if (terminalModel == "04")
                                {
                                    TerminalModel = "VeriFone VX6753G";
                                }
                                else if (terminalModel == "05")
                                {
                                    TerminalModel = "VeriFone VX520";
                                }
                                else if (terminalModel == "06")
                                {
                                    TerminalModel = "VeriFone VX520C";
                                }
                                else if (terminalModel == "07")
                                {
                                    TerminalModel = "VeriFone VX690";
                                }
                            }
                            catch
                            {

                            }

                            LogsMaker("Terminal Model", TerminalModel);
                        }

                        // Transaction_Sent_and_Receive_time
                        else if (hexValuesSplit[1] == "89")
                        {
                            try
                            {
                                // Tag 89 is decoded like tag 87; the value is stored as decoded
                                // text with no date or time parsing.
                                Transaction_Sent_and_Receive_time = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    if (hexValuesSplit[j] != "")
                                    {
                                        string stringValue = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                        Transaction_Sent_and_Receive_time += stringValue;
                                    }
                                }
                            }
                            catch
                            {

                            }

                            LogsMaker("Transcation Received and Sent Time", Transaction_Sent_and_Receive_time);
                        }

                        // otherInfo
                        else if (hexValuesSplit[1] == "90")
                        {
                            try
                            {
                                otherInfo = "";
                                for (int j = 3; j < hexValuesSplit.Length; j++)
                                {
                                    // Tag 90 wraps each token in its own try, so a token that
                                    // fails to convert is skipped and the rest still decode,
                                    // unlike tags 87 to 89 where one failure ends the loop.
                                    try
                                    {
                                        if (hexValuesSplit[j] != "")
                                        {
                                            var s = Char.ConvertFromUtf32(Convert.ToInt32(hexValuesSplit[j], 16));
                                            otherInfo += s;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                LogsMaker("Other Info", otherInfo);
                            }
                            catch
                            {

                            }
                        }




                        else if (hexValuesSplit[1] == "93")
                        {

                            string[] str0 = new string[10];
                            string[] splt0 = new string[] { "2C" };
                            string[] splt = new string[] { "DF" };

                            // Tag 93 does not use BuffArr[n]: it splits the whole frame on DF
                            // again and looks for parts whose trimmed text starts with 93. If
                            // several do, hexArr1 keeps the 2C-separated pieces of the last one,
                            // while the text of every one is appended.
                            string str = data;

                            string[] hexArr = str.Split(splt, StringSplitOptions.None);
                            string[] hexArr1 = new string[1];
                            for (int j = 0; j < hexArr.Length; ++j)
                            {
                                if (hexArr[j].Trim().StartsWith("93"))
                                {
                                    hexArr1 = hexArr[j].Split(splt0, StringSplitOptions.None);
                                    string[] hx1 = hexArr[j].Trim().Split(' ');
                                    // The part is trimmed, so index 0 is the tag and index 1 the
                                    // length; conversion starts at index 2 and covers every
                                    // remaining token, including the 2C separators.
                                    for (int k = 2; k < hx1.Length; k++)
                                    {

                                        var h2 = System.Convert.ToInt32(hx1[k].Trim(), 16);
                                        var r2 = Char.ConvertFromUtf32(h2);
                                        // reconFullDataTerminal is appended to and never cleared
                                        // in this method, so text from earlier frames stays in
                                        // front of the new text.
                                        reconFullDataTerminal += r2;
                                    }
                                }
                            }
                            LogsMaker("Recon full Data Terminal :", reconFullDataTerminal);
                            int x = 0;
                            int count = 0;
                            // Piece 0, before the first 2C, holds the tag, length and leading
                            // bytes and is skipped. Later pieces are grouped nine at a time, each
                            // prefixed with '|': pieces 1 to 9 fill str0[0], pieces 10 to 18 fill
                            // str0[1]. x counts finished groups only, so a trailing group of fewer
                            // than nine pieces is built but never read. str0 has ten slots; a
                            // piece that would go into slot 10 throws inside the local try and is
                            // dropped.
                            for (int j = 1; j < hexArr1.Length; ++j)
                            {
                                ++count;
                                try
                                {
                                    str0[x] += "|" + hexArr1[j];
                                }
                                catch (Exception e)
                                {

                                }
                                if (count == 9)
                                {
                                    ++x;
                                    count = 0;
                                }
                            }
                            string p1info = "", p2info = "", p3info = "", p4info = "", p5info = "";
                            // Only the first five finished groups are decoded, into p1info to
                            // p5info; later groups are ignored. Splitting a group on '|' gives an
                            // empty entry 0 and the nine pieces at indexes 1 to 9.
                            for (int j = 0; j < x; ++j)
                            {
                                string[] allStr0 = str0[j].Split('|');

                                if (j == 0)
                                {
                                    // Pieces 3 to 9 are decoded into text, each followed by '|';
                                    // piece 2 is not read at all.
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        // Each piece is split on the 2E token and the sub-pieces
                                        // are decoded back to back, so the 2E tokens themselves
                                        // add no character to the text.
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p1info += rs;
                                            }
                                        }

                                        p1info += "|";
                                    }
                                    string cardType = "";

                                    // Piece 1 is still raw token text, so it is matched against
                                    // five spaced token pairs for a fixed scheme name; anything
                                    // else is appended as its trimmed hex text. Worked example of
                                    // a result: "t3|t4|t5|t6|t7|t8|t9|" followed by the scheme
                                    // name.
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p1info += cardType;

                                }
                                else if (j == 1)
                                {
                                    // The same decoding repeats for each of the five groups,
                                    // differing only in which of p1info to p5info receives the
                                    // text.
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p2info += rs;
                                            }
                                        }

                                        p2info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p2info += cardType;
                                }
                                else if (j == 2)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p3info += rs;
                                            }
                                        }

                                        p3info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p3info += cardType;
                                }
                                else if (j == 3)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p4info += rs;
                                            }
                                        }

                                        p4info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p4info += cardType;

                                }

                                else if (j == 4)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p5info += rs;
                                            }
                                        }

                                        p5info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p5info += cardType;
                                }
                                count = 0;

                            }
                            count = 0;
                            // Groups that were not present leave their variable empty, so
                            // c1InfoTerminal to c5InfoTerminal are overwritten on every tag 93
                            // field, with "" for missing groups.
                            c1InfoTerminal = p1info;
                            c2InfoTerminal = p2info;
                            c3InfoTerminal = p3info;
                            c4InfoTerminal = p4info;
                            c5InfoTerminal = p5info;

                        }

                        else if (hexValuesSplit[1] == "94")
                        {

                            string[] str0 = new string[10];
                            string[] splt0 = new string[] { "2C" };
                            string[] splt = new string[] { "DF" };

                            string str = data;

                            // Tag 94 repeats the tag 93 procedure for the part starting with 94
                            // and stores into the host fields instead of the terminal fields.
                            string[] hexArr = str.Split(splt, StringSplitOptions.None);
                            string[] hexArr1 = new string[1];
                            for (int j = 0; j < hexArr.Length; ++j)
                            {
                                if (hexArr[j].Trim().StartsWith("94"))
                                {
                                    hexArr1 = hexArr[j].Split(splt0, StringSplitOptions.None);
                                    string[] hx1 = hexArr[j].Trim().Split(' ');
                                    // Conversion starts at index 3 here, one token later than in
                                    // the tag 93 branch, so the first value token is not included
                                    // in reconFullDataHost.
                                    for (int k = 3; k < hx1.Length; k++)
                                    {

                                        var h2 = System.Convert.ToInt32(hx1[k].Trim(), 16);
                                        var r2 = Char.ConvertFromUtf32(h2);
                                        // Like the terminal text, reconFullDataHost is appended to
                                        // and not cleared here.
                                        reconFullDataHost += r2;
                                    }
                                }
                            }
                            LogsMaker("Recon Full Data Host", reconFullDataHost);
                            int x = 0;
                            int count = 0;
                            // Grouping by nine, the five-group limit and the per-group decoding
                            // below match the tag 93 branch exactly.
                            for (int j = 1; j < hexArr1.Length; ++j)
                            {
                                ++count;
                                try
                                {
                                    str0[x] += "|" + hexArr1[j];
                                }
                                catch (Exception e)
                                {

                                }
                                if (count == 9)
                                {
                                    ++x;
                                    count = 0;
                                }
                            }
                            string p1info = "", p2info = "", p3info = "", p4info = "", p5info = "";
                            for (int j = 0; j < x; ++j)
                            {
                                string[] allStr0 = str0[j].Split('|');

                                if (j == 0)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p1info += rs;
                                            }
                                        }

                                        p1info += "|";
                                    }

                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p1info += cardType;

                                }
                                else if (j == 1)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p2info += rs;
                                            }
                                        }

                                        p2info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p2info += cardType;
                                }
                                else if (j == 2)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p3info += rs;
                                            }
                                        }

                                        p3info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p3info += cardType;
                                }
                                else if (j == 3)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p4info += rs;
                                            }
                                        }

                                        p4info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p4info += cardType;

                                }

                                else if (j == 4)
                                {
                                    for (int k = 3; k < 10; ++k)
                                    {
                                        string[] Spl = new string[] { "2E" };
                                        string[] hexSpl = allStr0[k].Split(Spl, StringSplitOptions.None);
                                        string rs = "";
                                        for (int i = 0; i < hexSpl.Length; ++i)
                                        {
                                            string[] hx = hexSpl[i].Trim().Split(' ');
                                            for (int p = 0; p < hx.Length; ++p)
                                            {

                                                var h1 = System.Convert.ToInt32(hx[p].Trim(), 16);
                                                rs = Char.ConvertFromUtf32(h1);
                                                p5info += rs;
                                            }
                                        }

                                        p5info += "|";
                                    }
                                    string cardType = "";
                                    if (allStr0[1].Trim().Contains("44 4D"))
                                        cardType = "Maestro";
                                    else if (allStr0[1].Trim().Contains("4D 43"))
                                        cardType = "Master Card";
                                    else if (allStr0[1].Trim().Contains("50 31"))
                                        cardType = "Mada";
                                    else if (allStr0[1].Trim().Contains("56 43"))
                                        cardType = "VISA";
                                    else if (allStr0[1].Trim().Contains("41 58"))
                                        cardType = "American Express";
                                    else
                                        cardType = allStr0[1].Trim();

                                    p5info += cardType;
                                }
                                count = 0;

                            }
                            count = 0;

                            // Host summaries land in c1InfoHost to c5InfoHost, separate from the
                            // terminal summaries, so a frame with both tags fills both sets.
                            c1InfoHost = p1info;
                            c2InfoHost = p2info;
                            c3InfoHost = p3info;
                            c4InfoHost = p4info;
                            c5InfoHost = p5info;

                        }

                        else if (BuffArr[0].Contains("00 09"))
                        {
                            try
                            {
                                // Runs for any unlisted tag when the header holds 00 09, and
                                // always reads BuffArr[1], the first tagged part, whatever n is.
                                // The token holding 0D anchors the layout: the menu flag sits two
                                // tokens after it, the printer flag three and the speed code four.
                                // Worked example: ["", "0D", "xx", "31", "30", "33"] puts 0D at
                                // index 1, so menu reads "31" (true), printer "30" (false) and
                                // speed "33" ("19200"), returning "True|False|19200".
                                string[] hexValuesSplit1 = BuffArr[1].Split(' ');
                                // 0D is looked for at index 0, then 1, then 2; Contains on
                                // two-character tokens acts as equality, and the first match
                                // decides which indexes the flags are read from.
                                if (hexValuesSplit1[0].Contains("0D"))
                                {
                                    // MenuEnabled
                                    if (hexValuesSplit1[2].Contains("30"))
                                        MenuEnabled = false;
                                    else if (hexValuesSplit1[2].Contains("31"))
                                        MenuEnabled = true;

                                    // PrinterEnabled
                                    if (hexValuesSplit1[3].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (hexValuesSplit1[3].Contains("31"))
                                        PrinterEnabled = true;

                                    // Terminal speed
                                    if (hexValuesSplit1[4].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (hexValuesSplit1[4].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (hexValuesSplit1[4].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (hexValuesSplit1[4].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (hexValuesSplit1[4].Contains("35"))
                                        Terminalspeed = "38400";

                                    // Clearing data before returning means the settings reply is
                                    // answered once; the three values also stay in MenuEnabled,
                                    // PrinterEnabled and Terminalspeed.
                                    data = "";

                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());

                                    // Booleans print as "True" or "False". A flag token other than
                                    // 30 or 31, or a speed token outside 31 to 35, leaves that
                                    // setting at its earlier value, and the earlier value is what
                                    // is returned.
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                                else if (hexValuesSplit1[1].Contains("0D"))
                                {
                                    // MenuEnabled
                                    if (hexValuesSplit1[3].Contains("30"))
                                        MenuEnabled = false;
                                    else if (hexValuesSplit1[3].Contains("31"))
                                        MenuEnabled = true;

                                    // PrinterEnabled
                                    if (hexValuesSplit1[4].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (hexValuesSplit1[4].Contains("31"))
                                        PrinterEnabled = true;

                                    // Terminal speed
                                    if (hexValuesSplit1[5].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (hexValuesSplit1[5].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (hexValuesSplit1[5].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (hexValuesSplit1[5].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (hexValuesSplit1[5].Contains("35"))
                                        Terminalspeed = "38400";

                                    data = "";

                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                                else if (hexValuesSplit1[2].Contains("0D"))
                                {
                                    // MenuEnabled
                                    if (hexValuesSplit1[4].Contains("30"))
                                        MenuEnabled = false;
                                    else if (hexValuesSplit1[4].Contains("31"))
                                        MenuEnabled = true;

                                    // PrinterEnabled
                                    if (hexValuesSplit1[5].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (hexValuesSplit1[5].Contains("31"))
                                        PrinterEnabled = true;

                                    // Terminal speed
                                    if (hexValuesSplit1[6].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (hexValuesSplit1[6].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (hexValuesSplit1[6].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (hexValuesSplit1[6].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (hexValuesSplit1[6].Contains("35"))
                                        Terminalspeed = "38400";

                                    data = "";

                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                            }
                            catch
                            {

                            }
                        }

                        else
                        {
                            // A tag or leading token containing 85 ends the loop with the
                            // available code; data is not cleared on this return. Any other
                            // unknown tag is skipped.
                            if (hexValuesSplit[1].Contains("85") || hexValuesSplit[0].Contains("85"))
                            {
                                return "3005|Terminal Available";
                            }
                        }
                    }


                    // These lengths are tested against field values that may come from earlier
                    // calls, since this method resets a field only when its tag arrives. Amount,
                    // TraceNumber, the expiry, ECRNumber, CardType and TransType go into the
                    // record without being tested, so they can be empty or left over from an
                    // earlier frame when the record is built. DateTime1 has two tests, and the
                    // stricter one, more than nine characters, decides.
                    if (CardNumber.Length > 10 &&
                      TerminalID.Length >= 7 && DateTime1.Length > 7 && ResponseCode.Length == 3 && AuthResponse.Length > 5
                      && AdditinalAmount.Length > 5 && RRN.Length >= 9 && MerchantID.Length >= 9 && DateTime1.Length > 9
                       )
                    {

                        // Clearing data here stops the same finished frame from being reported
                        // again on the next call; the decoded fields themselves are not cleared.
                        data = "";

                        // The masked copies are used only for the log lines; the return value
                        // below keeps the full card number and expiry.
                        string logCardNumber = MaskCardNumber(CardNumber);
                        string logExpirationDate = MaskExpirationDate(CardExpirationDate);

                        try
                        {
                            // The three log writes share one line format and run in separate try
                            // blocks, so a failure in one does not stop the others. This first
                            // file name has no directory part, so it is resolved against the
                            // process's current directory.
                            var Repet = new StreamWriter(FileNameECR + ".txt", true);

                            Repet.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                     RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                     + CardType + "|" + TransType);
                            Repet.Close();
                        }
                        catch
                        {

                        }

                        try
                        {
                            // The second copy goes into a fixed subfolder under AppDomainpath; the
                            // using block closes the writer even if WriteLine throws.
                            using (var Repet2 = new StreamWriter(AppDomainpath + "Alreza Logs\\" + FileNameECR + ".txt", true))
                            {
                                Repet2.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                    RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                   + CardType + "|" + TransType);
                                Repet2.Close();

                            }
                        }
                        catch
                        {

                        }

                        try
                        {
                            // The third copy goes into another fixed subfolder under
                            // getDirectoryPath, with the same line format.
                            using (var Repet3 = new StreamWriter(getDirectoryPath + "Alreza Logs_Directory\\" + FileNameECR + ".txt", true))
                            {

                                Repet3.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                      RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                     + CardType + "|" + TransType);
                                Repet3.Close();
                            }
                        }
                        catch
                        {

                        }

                        // Field order of the record: CardNumber, Amount, TraceNumber, DateTime1,
                        // CardExpirationDate, RRN, AuthResponse, ResponseCode, TerminalID,
                        // MerchantID, AdditinalAmount, ECRNumber, CardType and TransType, fourteen
                        // fields joined by '|' with no trailing separator.
                        return CardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" +
                            RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                            + CardType + "|" + TransType;
                    }
                    // Data incomplete Repeat the Data return
                    else
                    {
                        // repeat counts calls that ended with an incomplete transaction; it is
                        // reset only when it reaches ten.
                        repeat++;
                        string logCardNumber = MaskCardNumber(CardNumber);
                        string logExpirationDate = MaskExpirationDate(CardExpirationDate);
                        try
                        {
                            // The repeat log gets the masked field line plus a second line with
                            // the whole frame, in which MaskRawCardNumber has masked the card
                            // number tokens.
                            var Repet = new StreamWriter(FileNameECR + "_repeat.txt", true);
                            Repet.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                     RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                     + CardType + "|" + TransType);
                            Repet.WriteLine(System.DateTime.Now + " : " + MaskRawCardNumber(data));
                            Repet.Close();

                            // The two further copies sit inside the outer try after the first file
                            // is written and closed, so if opening the first file throws, neither
                            // copy is written. They hold only the field line, not the raw frame
                            // line.
                            try
                            {
                                using (var Repet2 = new StreamWriter(AppDomainpath + "Alreza Logs\\" + FileNameECR + "_repeat.txt", true))
                                {
                                    Repet2.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                        RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                       + CardType + "|" + TransType);
                                    Repet2.Close();
                                }
                            }
                            catch
                            {

                            }

                            try
                            {
                                using (var Repet3 = new StreamWriter(getDirectoryPath + "Alreza Logs_Directory\\" + FileNameECR + "_repeat.txt", true))
                                {

                                    Repet3.WriteLine(System.DateTime.Now + " : " + logCardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + logExpirationDate + "|" +
                                                          RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|"
                                                         + CardType + "|" + TransType);
                                    Repet3.Close();
                                }
                            }
                            catch
                            {

                            }
                        }
                        catch
                        {

                        }

                        // After ten incomplete attempts data is cleared and the counter restarts;
                        // until then data is kept, so the next call parses data again as it then
                        // stands.
                        if (repeat == 10)
                        {
                            data = "";
                            repeat = 0;
                        }
                    }
                }
                else if (data.StartsWith("01 00 0E")) // Return Data for Terminal ID
                {


                    // Terminal ID reply: BuffArr[1] must start with the 83 tag, with or without
                    // the leading space the DF split leaves. A reply without any DF part makes
                    // BuffArr[1] throw and the outer catch returns an empty string; a first part
                    // with another tag falls through to the final empty return.
                    if (BuffArr[1].StartsWith("83") || BuffArr[1].StartsWith(" 83"))
                    {

                        // Terminal ID
                        TerminalID = "";
                        string[] hexValuesSplit = BuffArr[1].Split(' ');
                        TerminalID = "";
                        // Same walk as tag 29 in the field loop, but capped at eight characters
                        // instead of sixteen.
                        for (int j = 1, k = 3; k < hexValuesSplit.Length - 1; k++)
                        {
                            try
                            {
                                if (j <= 8)
                                {
                                    // Convert the number expressed in base-16 to an integer.
                                    int value = Convert.ToInt32(hexValuesSplit[k], 16);
                                    // Get the character corresponding to the integral value.
                                    string stringValue = Char.ConvertFromUtf32(value);
                                    TerminalID += stringValue;
                                }
                                j++;
                            }
                            catch
                            {

                            }
                        }
                        data = "";

                        LogsMaker("Terminal ID", TerminalID);
                        // Worked example: eight value tokens decoding to "12345678" give
                        // "3006|12345678"; data was cleared just before, so the reply is reported
                        // once.
                        return "3006|" + TerminalID;


                    }
                }
                else
                {
                    // This branch covers merchant info replies and replies with no DF field to
                    // decode, such as status frames, settings replies, or something unknown.
                    if (data.Contains("DF 85"))
                    {
                        return "3005|Terminal Available";
                    }
                    // data is cleared before any case is chosen, so a status event, settings reply
                    // or merchant reply found here is not parsed again by the next call, whatever
                    // it turns out to be.
                    data = "";
                    if (BuffArr[0].Contains("01 00 02"))
                    {
                        try
                        {
                            // sw1 is opened in append mode once per status frame; each matched
                            // case below writes one line and closes it. If opening fails, the
                            // catch leaves sw1 as it was, and each case's own try swallows a
                            // failed write.
                            sw1 = new StreamWriter(FileNameECR + "_log.txt", true);
                        }
                        catch
                        {

                        }



                        // The header is split on spaces with no leading empty element: for "01 00
                        // 02 00 41 ..." index 0 is "01" and index 4 is "41", the event code. Cases
                        // are tested in order and the first match returns; most also require index
                        // 0 to contain 01.
                        string[] hexValuesSplit = BuffArr[0].Split(' ');

                        // If/Else Checking Response of Terminal Codes
                        if (hexValuesSplit[4].Contains("4B") && hexValuesSplit[0].Contains("01"))
                        {
                            // Every case returns "<code>|<label>|<header>", for example
                            // "4B|Re-connect|01 00 02 00 4B ...", and most store the same text in
                            // errorrmsg and send it to LogsMaker as well as to sw1 with a
                            // timestamp.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Re-connect|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Re-connect|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Re-connect|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Re-connect|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Re-connect|" + BuffArr[0];
                        }


                        else if (hexValuesSplit[4].Contains("49") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 49 returns for example "49|Network is Down Connect
                            // Cable|<header>"; the header part keeps every byte before the first
                            // DF, including a trailing space.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Network is Down Connect Cable|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Network is Down Connect Cable|" + BuffArr[0];
                        }

                        // Connection made to host 
                        else if (hexValuesSplit[4].Contains("4D") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 4D returns for example "4D|Connection Made|<header>". LogsMaker
                            // runs three times for this event: before the file write, inside the
                            // try and after errorrmsg is set.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Connection Made|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Connection Made|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Connection Made|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Connection Made|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Connection Made|" + BuffArr[0];
                        }

                        // Connecting To host...
                        else if (hexValuesSplit[4].Contains("46") && hexValuesSplit[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Connecting...|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Connecting...|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Connecting...|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            // Code 46 also stamps sendDate and sendTime with the local clock; "hh"
                            // is the 12-hour hour with no AM/PM marker, so 15:04:05 is stored as
                            // "03:04:05".
                            sendDate = DateTime.Now.ToString("dd/MM/yyyy");
                            sendTime = DateTime.Now.ToString("hh:mm:ss");

                            errorrmsg = hexValuesSplit[4] + "|Connecting...|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Connecting...|" + BuffArr[0];
                        }

                        // Insert SIM Card 
                        else if (hexValuesSplit[4].Contains("4A") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 4A returns for example "4A|Insert SIM|<header>" and sets
                            // errorrmsg to the same text.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Insert SIM|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Insert SIM|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Insert SIM|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Insert SIM|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Insert SIM|" + BuffArr[0];
                        }

                        // Connection Closed
                        else if (hexValuesSplit[4].Contains("51") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 51 writes its file line without the extra LogsMaker call the
                            // neighbouring cases make inside the try; the result format is the
                            // same.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Connection Closed|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Connection Closed|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Connection Closed|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Connection Closed|" + BuffArr[0];
                        }

                        // Transaction Cancelled
                        else if (hexValuesSplit[4].Contains("52") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 52 does not touch the transaction fields or repeat, so values
                            // decoded from earlier frames remain in place for later calls.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Transaction Canceled|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Transaction Canceled|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Transaction Canceled|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Transaction Canceled|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Transaction Canceled|" + BuffArr[0];
                        }

                        else if (hexValuesSplit[4].Contains("50") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 50 makes no LogsMaker call before the try; it logs inside the
                            // try and again after setting errorrmsg.
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Remove Card|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Remove Card|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }

                            errorrmsg = hexValuesSplit[4] + "|Remove Card|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Remove Card|" + BuffArr[0];
                        }

                        // Swipe Card or insert
                        else if (hexValuesSplit[4].Contains("41") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 41 is matched here when index 0 holds 01; the next case handles
                            // headers that begin with 12, where every token sits one place later.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Swipe or Insert|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Swipe or Insert|" + BuffArr[0]);

                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Swipe or Insert|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Swipe or Insert|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Swipe or Insert|" + BuffArr[0];
                        }

                        // Swipe Card or insert
                        else if (hexValuesSplit[5].Contains("41") && BuffArr[0].Contains("12 01 00 02 "))
                        {
                            // This case needs the header to contain "12 01 00 02 ", which moves
                            // the event code to index 5, so "12 01 00 02 00 41 ..." returns
                            // "41|Swipe or Insert|<header>". Its sw1 line has no timestamp prefix.
                            LogsMaker("Terminal action", hexValuesSplit[5] + "|Swipe or Insert|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(hexValuesSplit[5] + "|Swipe or Insert|" + BuffArr[0]);

                                LogsMaker("Terminal action", hexValuesSplit[5] + "|Swipe or Insert|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[5] + "|Swipe or Insert|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[5] + "|Swipe or Insert|" + BuffArr[0];
                        }

                        // Closed And Moved to Idle Screen
                        else if (hexValuesSplit[4].Contains("47") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 47 returns for example "47|Closed And Moved to Idle
                            // Screen|<header>" and stores the same text in errorrmsg.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0];
                        }

                        // PIN Entry
                        else if (hexValuesSplit[4].Contains("43") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 43 returns "43|PIN Entry|<header>" and writes the same text to
                            // sw1 after a timestamp.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|PIN Entry|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|PIN Entry|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|PIN Entry|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|PIN Entry|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|PIN Entry|" + BuffArr[0];
                        }

                        // Card Not Detected
                        else if (hexValuesSplit[4].Contains("99") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 99 is compared as text like all the others, so only the exact
                            // token "99" at index 4 matches.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Card Not Detected|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Card Not Detected|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Card Not Detected|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Card Not Detected|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Card Not Detected|" + BuffArr[0];
                        }

                        //ERROR (No Application or Block Card)
                        else if (hexValuesSplit[4].Contains("42") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 42 returns "42|ERROR (No Application or Block Card).|<header>",
                            // with the trailing period inside the label.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0];
                        }

                        // Wrong Pin
                        else if (hexValuesSplit[4].Contains("44") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 44 returns "44|Wrong PIN|<header>" and sets errorrmsg to match.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Wrong PIN|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Wrong PIN|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Wrong PIN|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Wrong PIN|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Wrong PIN|" + BuffArr[0];
                        }

                        // Request sending.
                        else if (hexValuesSplit[4].Contains("7A") && hexValuesSplit[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Sending Request|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Sending Request|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Sending Request|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            // Code 7A stamps sendDate and sendTime like code 46 and, unlike most
                            // cases, leaves errorrmsg unchanged, so errorrmsg still holds the text
                            // of the previous event.
                            sendDate = DateTime.Now.ToString("dd/MM/yyyy");
                            sendTime = DateTime.Now.ToString("hh:mm:ss");


                            return hexValuesSplit[4] + "|Sending Request|" + BuffArr[0];
                        }

                        else if (hexValuesSplit[4].Contains("45") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 45 returns "45|PIn Quit|<header>", with the label text exactly
                            // as written here.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|PIn Quit|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|PIn Quit|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|PIn Quit|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|PIn Quit|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|PIn Quit|" + BuffArr[0];
                        }

                        // CARD SCHEME NOT SUPPORTED
                        else if (hexValuesSplit[4].Contains("55") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 55 is matched here only when index 0 contains 01 and returns
                            // "55|Card Scheme Not Supported|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Card Scheme Not Supported|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Card Scheme Not Supported|" + BuffArr[0];
                        }


                        // Paper OUT
                        else if (hexValuesSplit[4].Contains("4F") && hexValuesSplit[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Paper Out|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Paper Out|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Paper Out|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            // Code 4F also leaves errorrmsg unchanged and logs a bare "Paper Out"
                            // line after the file write.
                            LogsMaker("Terminal action", "Paper Out");
                            return hexValuesSplit[4] + "|Paper Out|" + BuffArr[0];
                        }

                        // Idle Screen
                        else if (hexValuesSplit[4].Contains("39") && hexValuesSplit[0].Contains("01"))
                        {
                            // Code 39 returns "39|Idle Screen|<header>"; here LogsMaker is called
                            // before the file write inside the try.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Idle Screen|" + BuffArr[0]);
                            try
                            {

                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Idle Screen|" + BuffArr[0]);
                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Idle Screen|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Idle Screen|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Idle Screen|" + BuffArr[0];
                        }

                        // "Insert Card - Only Use Smart Card Reader", 
                        else if (hexValuesSplit[4].Contains("6D"))
                        {
                            // From code 6D on, the cases test only index 4 and not index 0, so a
                            // header whose first token is not 01 can still match them.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0];
                        }

                        //"Card Read Error", 
                        else if (hexValuesSplit[4].Contains("70"))
                        {
                            // Code 70 returns "70|CARD READ ERROR|<header>" and sets errorrmsg to
                            // the same text.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD READ ERROR|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|CARD READ ERROR|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD READ ERROR|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|CARD READ ERROR|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|CARD READ ERROR|" + BuffArr[0];
                        }

                        //"Blocked Card", 
                        else if (hexValuesSplit[4].Contains("65"))
                        {
                            // Code 65 returns "65|BLOCKED CARD|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|BLOCKED CARD|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|BLOCKED CARD|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|BLOCKED CARD|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|BLOCKED CARD|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|BLOCKED CARD|" + BuffArr[0];
                        }

                        //"Data Error", 
                        else if (hexValuesSplit[4].Contains("66"))
                        {
                            // Code 66 returns "66|DATA ERROR|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|DATA ERROR|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|DATA ERROR|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|DATA ERROR|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|DATA ERROR|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|DATA ERROR|" + BuffArr[0];
                        }

                        //"Card Removed", 
                        else if (hexValuesSplit[4].Contains("53"))
                        {
                            // Code 53 returns "53|CARD REMOVED|<header>"; the transaction fields
                            // are left as they are.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD REMOVED|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|CARD REMOVED|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD REMOVED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|CARD REMOVED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|CARD REMOVED|" + BuffArr[0];
                        }

                        //"Network Busy", 
                        else if (hexValuesSplit[4].Contains("71"))
                        {
                            // Code 71 builds its text with no '|' between the code and the label,
                            // so the result reads "71Network Busy|<header>" and splits into two
                            // parts on '|' rather than three.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "Network Busy|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "Network Busy|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "Network Busy|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "Network Busy|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "Network Busy|" + BuffArr[0];
                        }

                        //"Exceed Amount Limit is Encountered", 
                        else if (hexValuesSplit[4].Contains("77"))
                        {
                            // Code 77 returns "77|Maximum Amount Limit Exceeded|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0];
                        }

                        //"CardScheme", 
                        else if (hexValuesSplit[4].Contains("55"))
                        {
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0];
                        }

                        //"Terminal Not Registered", 
                        else if (hexValuesSplit[4].Contains("75"))
                        {
                            // Code 75 returns "75|Terminal Not Registered|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Terminal Not Registered|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Terminal Not Registered|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Terminal Not Registered|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Terminal Not Registered|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Terminal Not Registered|" + BuffArr[0];
                        }

                        //"Max SAF Reached", 
                        else if (hexValuesSplit[4].Contains("56"))
                        {
                            // Code 56 returns "56|MAX SAF REACHED|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|MAX SAF REACHED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|MAX SAF REACHED|" + BuffArr[0];
                        }

                        // "Delete Saf Failed", 
                        else if (hexValuesSplit[4].Contains("61"))
                        {
                            // Code 61 returns "61|De_Saf Failed.|<header>", with the label text
                            // exactly as written here.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|De_Saf Failed.|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|De_Saf Failed.|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|De_Saf Failed.|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|De_Saf Failed.|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|De_Saf Failed.|" + BuffArr[0];
                        }

                        //"Saf Not Busy", 
                        else if (hexValuesSplit[4].Contains("62"))
                        {
                            // Code 62 returns "62|Saf No Business|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Saf No Business|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Saf No Business|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Saf No Business|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Saf No Business|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Saf No Business|" + BuffArr[0];
                        }

                        //"No Host Response", 
                        else if (hexValuesSplit[4].Contains("63"))
                        {
                            // Code 63 returns "63|No host response or Communication
                            // Failure|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|No host response or Communication Failure|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|No host response or Communication Failure|" + BuffArr[0];
                        }

                        // DataSettlementSuccessfull
                        else if (hexValuesSplit[4].Contains("64"))
                        {
                            // Code 64 returns "64|Reconciliation success.|<header>"; it does not
                            // read the tag 93 or 94 fields.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Reconciliation success.|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Reconciliation success.|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Reconciliation success.|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Reconciliation success.|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Reconciliation success.|" + BuffArr[0];
                        }

                        // Card Inserted
                        else if (hexValuesSplit[4].Contains("58"))
                        {
                            // Code 58 writes its file line without the extra LogsMaker call inside
                            // the try and returns "58|Card Inserted|<header>".
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Card Inserted|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Card Inserted|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Card Inserted|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Card Inserted|" + BuffArr[0];
                        }

                        //"Transaction Permission Not Allowed", 
                        else if (hexValuesSplit[4].Contains("48"))
                        {
                            // Code 48 returns "48|Transaction Permission Not Allowed|<header>",
                            // the last code tested.
                            LogsMaker("Terminal action", hexValuesSplit[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                            try
                            {

                                sw1.WriteLine(System.DateTime.Now + " : " + hexValuesSplit[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                                LogsMaker("Terminal action", hexValuesSplit[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = hexValuesSplit[4] + "|Transaction Permission Not Allowed|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return hexValuesSplit[4] + "|Transaction Permission Not Allowed|" + BuffArr[0];
                        }

                        // Reached when no case matched: the writer opened for this frame is
                        // closed, and the method ends with the end-of-logs marker and an empty
                        // result.
                        sw1.Close();
                    }

                    else if (BuffArr[0].Contains("00 09"))
                    {
                        // A settings reply that never entered the tagged-field loop: the same
                        // layout rules as the in-loop settings branch, without the LogsMaker
                        // calls. A reply with no DF part makes BuffArr[1] throw; the local catch
                        // swallows it and the method ends with an empty result.
                        try
                        {
                            string[] hexValuesSplit1 = BuffArr[1].Split(' ');
                            if (hexValuesSplit1[0].Contains("0D"))
                            {
                                // MenuEnabled
                                if (hexValuesSplit1[2].Contains("30"))
                                    MenuEnabled = false;
                                else if (hexValuesSplit1[2].Contains("31"))
                                    MenuEnabled = true;

                                // PrinterEnabled
                                if (hexValuesSplit1[3].Contains("30"))
                                    PrinterEnabled = false;
                                else if (hexValuesSplit1[3].Contains("31"))
                                    PrinterEnabled = true;

                                // Terminal speed
                                if (hexValuesSplit1[4].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (hexValuesSplit1[4].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (hexValuesSplit1[4].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (hexValuesSplit1[4].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (hexValuesSplit1[4].Contains("35"))
                                    Terminalspeed = "38400";

                                data = "";

                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                            else if (hexValuesSplit1[1].Contains("0D"))
                            {
                                // MenuEnabled
                                if (hexValuesSplit1[3].Contains("30"))
                                    MenuEnabled = false;
                                else if (hexValuesSplit1[3].Contains("31"))
                                    MenuEnabled = true;

                                // PrinterEnabled
                                if (hexValuesSplit1[4].Contains("30"))
                                    PrinterEnabled = false;
                                else if (hexValuesSplit1[4].Contains("31"))
                                    PrinterEnabled = true;

                                // Terminal speed
                                if (hexValuesSplit1[5].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (hexValuesSplit1[5].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (hexValuesSplit1[5].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (hexValuesSplit1[5].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (hexValuesSplit1[5].Contains("35"))
                                    Terminalspeed = "38400";

                                data = "";

                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                            else if (hexValuesSplit1[2].Contains("0D"))
                            {
                                // MenuEnabled
                                if (hexValuesSplit1[4].Contains("30"))
                                    MenuEnabled = false;
                                else if (hexValuesSplit1[4].Contains("31"))
                                    MenuEnabled = true;

                                // PrinterEnabled
                                if (hexValuesSplit1[5].Contains("30"))
                                    PrinterEnabled = false;
                                else if (hexValuesSplit1[5].Contains("31"))
                                    PrinterEnabled = true;

                                // Terminal speed
                                if (hexValuesSplit1[6].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (hexValuesSplit1[6].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (hexValuesSplit1[6].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (hexValuesSplit1[6].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (hexValuesSplit1[6].Contains("35"))
                                    Terminalspeed = "38400";

                                data = "";

                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                        }
                        catch
                        {

                        }
                    }

                    else if (BuffArr[0].Contains("01 0A 4A") || BuffArr[0].Contains("01 0A 4C"))
                    {
                        // Merchant info reply: only BuffArr[1] is decoded, split on 7C with the
                        // same per-piece rules as tag 91, but the joined text is not split into
                        // the merchant name, address and city fields.
                        string[] CardNumberData1 = BuffArr[1].Split(new string[] { "7C" }, StringSplitOptions.None);
                        MerchantINFO = "";

                        for (int k = 0; k < CardNumberData1.Length; k++)
                        {
                            byte[] buff1 = FromHex(CardNumberData1[k]);
                            string merInfo;

                            if (!System.Text.Encoding.ASCII.GetString(buff1).Contains("??"))
                            {
                                if (k == 0)
                                {

                                    string[] hexValuesSplit1 = CardNumberData1[k].Split(' ');
                                    string value = "";
                                    for (int l = 3; l < hexValuesSplit1.Length; l++)
                                    {
                                        value = value + " " + hexValuesSplit1[l];
                                    }
                                    merInfo = System.Text.Encoding.ASCII.GetString(FromHex(value));

                                }

                                else
                                    merInfo = System.Text.Encoding.ASCII.GetString(buff1);
                            }
                            else
                                merInfo = MerInfo(CardNumberData1[k]);

                            MerchantINFO = MerchantINFO + merInfo + "|";
                        }
                        // The log call runs before the assignment, so it records the value
                        // terminalInformation held before this reply.
                        LogsMaker("Merchant Info", terminalInformation);
                        terminalInformation = MerchantINFO;


                        // Worked example: pieces "a", "b" and "c" give "3007|a|b|c|\n", always
                        // with a trailing '|' before the newline.
                        return "3007|" + MerchantINFO + "\n";
                    }

                    // Any frame that reaches here unmatched, including the short frames cleared at
                    // the top, writes the end-of-logs marker and returns an empty string.
                    LogsMaker("", "############################################ End of  Logs ############################################");
                    return "";

                }
            }
            catch (Exception) { return ""; }
            // Reached when the tagged-field path ends incomplete or a terminal ID reply's first
            // part does not start with 83.
            return "";
        }

        /// <summary>
        /// Terminal ID replies (01 00 0E) and merchant info replies (01 0A 4A, 01 0A 4C) are
        /// decoded by their own branches, not as tagged fields.
        /// </summary>
        private static bool IsTerminalIdOrMerchantReply(string data, string firstPart)
        {
            // The terminal ID test uses StartsWith on the whole frame, while the merchant tests
            // use Contains on the header before the first DF, so those markers may sit anywhere in
            // that header.
            return data.StartsWith("01 00 0E") || firstPart.Contains("01 0A 4A") || firstPart.Contains("01 0A 4C");
        }

        private static string MaskCardNumber(string cardNumber)
        {
            // Null and values of ten characters or fewer come back unchanged.
            if (cardNumber == null || cardNumber.Length <= 10)
                return cardNumber;
            // Keeps the first six and last four characters and stars the rest: "1234567890123456",
            // sixteen characters, gives "123456" followed by six '*' and "3456".
            return cardNumber.Substring(0, 6) + new string('*', cardNumber.Length - 10) + cardNumber.Substring(cardNumber.Length - 4);
        }

        private static string MaskExpirationDate(string expirationDate)
        {
            if (string.IsNullOrEmpty(expirationDate))
                return expirationDate;
            char[] chars = expirationDate.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] != '/')
                    chars[i] = '*';
            }
            return new string(chars);
        }

        private static string MaskRawCardNumber(string raw)
        {
            if (string.IsNullOrEmpty(raw))
                return raw;
            // Works on the raw token text: the frame is split on DF as getData does, and only
            // parts whose tag at index 1 is 02, the card number tag, are rewritten; the length
            // test guards parts with no space. All other parts are joined back unchanged.
            string[] parts = raw.Split(new string[] { "DF" }, StringSplitOptions.None);
            for (int n = 1; n < parts.Length; n++)
            {
                string[] bytes = parts[n].Split(' ');
                if (bytes.Length > 1 && bytes[1] == "02")
                {
                    // last is the index of the final non-empty token, skipping the empty element a
                    // trailing space leaves; the loop never goes below index 2.
                    int last = bytes.Length - 1;
                    while (last > 2 && bytes[last] == "")
                        last--;
                    // Value tokens start at index 3, so indexes 3 to 8 are the first six value
                    // tokens and last - 3 to last the final four; each non-empty token between
                    // them becomes 2A. Worked example: sixteen value tokens at 3 to 18 mask
                    // indexes 9 to 14, six tokens, matching MaskCardNumber. With ten or fewer
                    // value tokens the range is empty and nothing is masked.
                    for (int j = 9; j <= last - 4; j++)
                    {
                        if (bytes[j] != "")
                            bytes[j] = "2A";
                    }
                    // Joining with a single space restores the part's own spacing, including its
                    // leading empty element, so joining the parts with DF rebuilds the frame with
                    // only the masked tokens changed.
                    parts[n] = string.Join(" ", bytes);
                }
            }
            return string.Join("DF", parts);
        }

    }


}
