/*
 * Decodes one terminal reply, held in the shared data field as space-separated hexadecimal byte
 * text, into a coded result string and into many instance fields, all inside getData_Timer. The
 * method first handles very short, busy and available replies, then splits the text on "DF": when
 * tagged fields are present, each segment's tag picks a decoder that fills one or more fields, and
 * once the key transaction fields pass their length tests a summary line is appended to up to
 * three files and a pipe-joined record is returned. Replies without usable tags are matched as
 * terminal ID, status, settings or merchant replies and answered with short coded strings. Field
 * values carry over between calls, data is cleared on most paths that consume a reply, and MaskPan
 * and MaskPanHex hide card digits in what is written to files.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics.Contracts;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace BellaRen
{
    public partial class ePosConnect
    {

        /// <summary>
        /// Returns "" when the reply is incomplete, unrecognised or makes anything throw, so a
        /// caller can call it again and again on the same object. Other results are coded text such
        /// as "3004|...", "3005|...", "3006|&lt;id&gt;", "3007|&lt;info&gt;", a "status
        /// byte|message|header" triple, a "menu|printer|speed" triple, or the 14-field transaction
        /// record. Apart from the return value, every input and output is an instance field: data
        /// is read and cleared, and decoded values land in named fields that later calls and the
        /// completion check still see.
        /// </summary>
        public string getData_Timer()
        {
            // Everything runs inside one try, so any exception from indexing past a split array,
            // from hex or number parsing, or from a null field ends the call through the catch at
            // the bottom with "", leaving data in whatever state the steps before the throw gave
            // it.
            try
            {

                // hexaFormat keeps the reply text exactly as it was on entry, before any of the
                // branches below can clear data.
                hexaFormat = data;

                // The split happens before data may be cleared, so BuffArr still holds the
                // segments of a reply that is dropped below. For "01 00 DF 02 03 31 32 33 DF 04
                // ..." segment 0 is "01 00 " and segment 1 is " 02 03 31 32 33 "; splitting a
                // segment on spaces gives an empty piece, the tag, the byte after it and then the
                // value bytes, which is why the decoders test index 1 and read from index 3.
                BuffArr = data.Split(new string[] { "DF" }, StringSplitOptions.None);

                // These are lengths of the text, not byte counts: 2 is a single byte such as "06",
                // and 5 is two bytes such as "06 15". Such short replies are dropped here, yet the
                // method carries on to the tests below.
                if (data.Length == 2 || data.Length == 3 || data.Length == 4 || data.Length == 5)
                {

                    // Later tests on data see the empty text, while BuffArr still holds the
                    // segments cut from the dropped reply.
                    data = "";


                }


                else
                {
                    // The busy marker is searched anywhere in the text before any tag parsing, so
                    // a busy reply never reaches the decoders and no field is touched.
                    if (data.Contains("00 01 06 07"))
                    {
                         
                            // Clearing data means the next call does not meet the same busy text
                            // again.
                            data = "";
                            errorrmsg = "3004|" + "The Terminal Busy";
                            LogsMaker("", errorrmsg);
                            // The same text is kept in errorrmsg, passed to LogsMaker and
                            // returned, so the caller sees code 3004 with a readable message.
                            return "3004|" + "The Terminal Busy";
                        
                    }
                    else if (data.Length > 5)
                    {
                        if (data.Contains("00 01 06 07"))
                        {
                            
                                data = "";
                                errorrmsg = "3004|" + "The Terminal Busy";
                                LogsMaker("", errorrmsg);
                                return "3004|" + "The Terminal Busy";
                            
                        }

                        // Reached only for replies longer than five characters that are not busy;
                        // a "DF 85" pair anywhere in the text reports the terminal as available,
                        // clears data and returns before the tag loop runs.
                        if (data.Contains("DF 85"))
                        {
                             
                                data = "";
                                errorrmsg = "3005|" + "Terminal Available";
                                LogsMaker("", errorrmsg);
                                return "3005|" + "Terminal Available";
                            
                        }
                    }


                }


                // True only when at least one "DF" occurs, that is, when there is at least one
                // tagged field, and the reply is not a terminal ID or merchant info reply.
                if (BuffArr.Length >= 2 && !IsTerminalIdOrMerchantReply(data, BuffArr[0]))
                {

                    // Segment 0 is the text before the first "DF" and carries no tag, so the loop
                    // starts at 1. Each tag branch resets only its own field before decoding;
                    // fields for tags absent from this reply keep the values from earlier calls,
                    // and the completion check after the loop counts those as well.
                    for (int j = 1; j < BuffArr.Length; j++)
                    {

                        string[] BuffArr2;
                        // With the segment " 02 03 31 32 33 " the pieces are "", "02", "03", "31",
                        // "32", "33" and "": the space after "DF" gives the empty piece at 0, and
                        // the space before the next "DF" gives an empty last piece, which the
                        // value loops skip with their != "" tests.
                        BuffArr2 = BuffArr[j].Split(' ');


                        // Card number: each value byte is read as a hexadecimal character code, so
                        // the bytes "31 32 33" give the text "123". CardNumber keeps every digit
                        // for the completion check and the returned record, while the log gets
                        // MaskPan's form.
                        if (BuffArr2[1] == "02")
                        {
                            CardNumber = "";
                            // Value bytes start at index 3, after the empty leading piece, the tag
                            // and the byte that follows the tag.
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    // A piece that is not valid hexadecimal throws here, and the
                                    // outer catch turns the whole call into "", so one bad byte
                                    // drops the reply.
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    CardNumber = CardNumber + StringValue;
                                }


                            }
                             
                            LogsMaker("Card Number", MaskPan(CardNumber));



                        }



                        else if (BuffArr2[1] == "96")
                        {
                            // Card holder name: unlike the other decoders, the loop bound comes
                            // from the byte after the tag, read as a hexadecimal number and
                            // compared against the piece index itself. With that byte "0A" (10),
                            // indexes 3 through 9 are read, which is seven value bytes.
                            Card_Holder_Name = "";
                            string Count = BuffArr2[2];
                          

                            // A bound larger than the number of pieces makes BuffArr2[i] index
                            // past the array, and the outer catch returns ""; a non-hex byte at
                            // index 2 throws in this parse with the same result.
                            int value = int.Parse(Count, System.Globalization.NumberStyles.HexNumber);
                            for (int i = 3; i < value; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    Card_Holder_Name = Card_Holder_Name + StringValue;
                                }


                            }
                             
                            LogsMaker("Card Holder name :", Card_Holder_Name);
                        }



                        else if (BuffArr2[1] == "04")
                        {
                            // Amount: the value bytes are joined as text, not decoded, so "00 00
                            // 01 50" gives "00000150", read below as the number 150. A byte
                            // holding a hex letter such as "0A" makes Convert.ToDecimal throw,
                            // ending the call with "".
                            Amount = "";

                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    // Each byte text adds exactly two digits, so four value bytes
                                    // give an eight-digit string with leading zeros kept until the
                                    // number conversion.
                                    Amount = Amount + BuffArr2[i];
                                }


                            }

                            // Dividing by 100 puts two decimals in place: 150 becomes 1.5 and is
                            // formatted "1.50". The # in the format prints nothing for a zero
                            // integer part, so 50 gives ".50" and 0 gives ".00".
                            string amount = string.Format("{0:#.00}", (Convert.ToDecimal(Amount)) / 100);
                            // The try only tests whether the part before the dot parses as an
                            // integer. For ".50" that part is empty, int.Parse throws, and the
                            // catch prefixes "0" to give "0.50"; for "1.50" the parse succeeds and
                            // the text stays as it is.
                            try
                            {
                                string[] amountn = amount.Split(new char[] { '.' });
                                int firstAmmount = int.Parse(amountn[0]);

                            }
                            catch
                            {
                                amount = "0" + amount;
                            }
                             
                            // The raw digit text is logged first; Amount is then replaced by the
                            // formatted value, which the record, the files and the return string
                            // carry.
                            LogsMaker("Amount :", Amount);
                            Amount = amount;
                        }



                        else if (BuffArr2[1] == "0B")
                        {
                            // Trace number: value bytes are decoded as character codes in the same
                            // way as the card number.
                            TraceNumber = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    TraceNumber = TraceNumber + StringValue;
                                }


                            }

                             
                            LogsMaker("TraceNumber : ", TraceNumber);


                        }



                        else if (BuffArr2[1] == "0C")
                        {
                            // Date and time: each value byte becomes one character, and characters
                            // are grouped in pairs into the even slots of Dates, so slots 0, 2, 4,
                            // 6, 8 and 10 each end up with two characters and the odd slots stay
                            // null.
                            DateTime1 = "";
                            string[] Dates = new string[12];
                            // b counts decoded characters; an even count starts a new pair at
                            // Dates[b], and an odd count appends to the pair started one step
                            // earlier at Dates[b - 1].
                            int b = 0;
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    if ((b % 2) == 0)
                                    {
                                        if (StringValue != null)
                                        {
                                            // A thirteenth character makes b reach 12 here, past
                                            // the end of Dates, and the outer catch ends the call
                                            // with "".
                                            Dates[b] = StringValue;
                                            b = b + 1;
                                        }
                                    }
                                    else
                                    {
                                        if ((b - 1) >= 0) Dates[b - 1] = Dates[b - 1] + StringValue;
                                        b = b + 1;
                                    }
                                }


                            }


                            // The pairs are reordered: for the decoded text "AABBCCDDEEFF" the
                            // result is "CCBBAA DDEEFF". With fewer than twelve characters the
                            // missing slots are null and concatenate as empty text, which shortens
                            // the value and may make it fail the completion check.
                            DateTime1 = Dates[4] + Dates[2] + Dates[0] + " " + Dates[6] + Dates[8] + Dates[10];

                            LogsMaker("Date & Time ", DateTime1);
                        }



                        else if (BuffArr2[1] == "0E")
                        {
                            // Expiry date: here the byte texts themselves are paired without
                            // decoding, so the bytes "12 34" make Date1[0] the four characters
                            // "1234", which line below writes as "12/34".
                            CardExpirationDate = "";
                            string[] Date1 = new string[4];
                            int a = 0;
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    // Keeping the hex text means each byte adds two characters to
                                    // its pair, unlike the date branch above, where each byte adds
                                    // one.
                                    string StringValue = BuffArr2[i];
                                    if ((a % 2) == 0)
                                    {
                                        if (StringValue != null)
                                        {
                                            Date1[a] = StringValue;
                                            a = a + 1;
                                        }
                                    }
                                    else
                                    {
                                        if ((a - 1) >= 0) Date1[a - 1] = Date1[a - 1] + StringValue;
                                        a = a + 1;
                                    }
                                }


                            }


                            // Only the first pair is used. Fewer than two value bytes leave
                            // Date1[0] null or shorter than four characters, and a fifth value
                            // byte indexes Date1[4]; each of these throws and the call returns "".
                            CardExpirationDate = Date1[0][0].ToString() + Date1[0][1] + "/" + Date1[0][2] + Date1[0][3];
                             
                            LogsMaker("Card Expiry Date ", CardExpirationDate);
                        }



                        else if (BuffArr2[1] == "25")
                        {
                            // Reference number: decoded as character codes; the completion check
                            // needs at least nine characters here.
                            RRN = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    RRN = RRN + StringValue;
                                }


                            }
                             
                            LogsMaker("RRN", RRN);
                        }



                        else if (BuffArr2[1] == "82")
                        {
                            // Card scheme: the first two value byte texts are joined, for example
                            // "50 31" gives "5031", and compared with a fixed list of codes. Each
                            // match sets CardType plus an English and an Arabic display name and
                            // logs CardType.
                            CardType = "";

                            // A segment that splits into fewer than five pieces makes this
                            // indexing throw. When no code matches, CardType keeps the joined
                            // text, such as "1234", while cardNameEn and cardNameAr keep whatever
                            // an earlier call set.
                            CardType = BuffArr2[3] + BuffArr2[4];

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

                             

                        }



                        else if (BuffArr2[1] == "26")
                        {
                            // Authorisation code: value bytes are decoded as characters, but "00"
                            // bytes are left out, so "41 42 00 00" yields "AB". The completion
                            // check needs more than five characters.
                            AuthResponse = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    if (BuffArr2[i] != "00")
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);
                                        AuthResponse = AuthResponse + StringValue;
                                    }
                                }


                            }
                            LogsMaker("Auth Response", AuthResponse);
                        }



                        else if (BuffArr2[1] == "91")
                        {
                            // Merchant information: the whole segment, tag included, is cut at
                            // every "7C" byte text, and each part becomes one field of
                            // MerchantINFO followed by "|".
                            MerchantINFO = "";

                            string[] Parts = BuffArr[j].Split(new string[] { "7C" }, StringSplitOptions.None);
                            for (int i = 0; i < Parts.Length; i++)
                            {

                                // Encoding.ASCII turns every byte above 127 into '?', so a part
                                // whose text contains "??", such as one with two adjacent bytes
                                // above 127, is handed to MerInfo instead of being read as ASCII.
                                byte[] buf = FromHex(Parts[i]);
                                string ss;

                                if (!Encoding.ASCII.GetString(buf).Contains("??"))
                                {
                                    // The first part still begins with the empty piece, the tag
                                    // and the byte after it, so only pieces from index 3 on are
                                    // joined back together and decoded.
                                    if (i == 0)
                                    {
                                        string[] BuffArr3 = Parts[i].Split(' ');
                                        string TT = "";
                                        for (int k = 3; k < BuffArr3.Length; k++)
                                        {
                                            // Each piece is added with a space in front, so " 41
                                            // 42" style text is handed to FromHex.
                                            TT = TT + " " + BuffArr3[k];
                                        }
                                        ss = Encoding.ASCII.GetString(FromHex(TT));
                                    }
                                    else ss = Encoding.ASCII.GetString(buf);
                                }
                                else ss = MerInfo(Parts[i]);
                                MerchantINFO = MerchantINFO + ss + "|";
                            }
                             
                            // terminalInformation takes the whole |-joined text before it is cut
                            // into the named fields below.
                            terminalInformation = MerchantINFO;
                            // MerchantINFO ends with "|", so n parts give n + 1 pieces after the
                            // split, the last one empty. With three parts, split[0] to split[3]
                            // are assigned, split[3] being empty, and split[4] throws; the empty
                            // catch keeps the fields already set and leaves the rest with their
                            // earlier values.
                            try
                            {
                                string[] split = MerchantINFO.Split(new char[] { '|' });
                                SoftwareV = split[0];
                                MerchantNameEn = split[1];
                                MerchantNameAR = split[2];
                                MerchantAddressAR = split[3];
                                MerchantAddressEn = split[4];
                                MerchantCityEn = split[5];
                                MerchantCityAR = split[6];
                                LogsMaker("Merchant Details", split.ToString());
                                 
                            }
                            catch
                            {



                            }

                        }




                        else if (BuffArr2[1] == "27")
                        {
                            // Response code: decoded as character codes; the completion check
                            // accepts only exactly three characters.
                            ResponseCode = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    ResponseCode = ResponseCode + StringValue;
                                }


                            }
                          
                            LogsMaker("Response Code", ResponseCode);

                        }

                        else if (BuffArr2[1] == "28")
                        {
                            // Response description: the same "7C" cut and part-by-part decoding as
                            // the merchant information branch, with the leading four fields going
                            // to the Arabic and English result and description fields.
                            ResponseDescription = "";

                            string[] Parts = BuffArr[j].Split(new string[] { "7C" }, StringSplitOptions.None);


                            ResponseDescription = "";
                            for (int i = 0; i < Parts.Length; i++)
                            {

                                byte[] buf = FromHex(Parts[i]);
                                string ss;

                                if (!Encoding.ASCII.GetString(buf).Contains("??"))
                                {
                                    if (i == 0)
                                    {
                                        string[] BuffArr3 = Parts[i].Split(' ');
                                        string TT = "";
                                        for (int k = 3; k < BuffArr3.Length; k++)
                                        {
                                            TT = TT + " " + BuffArr3[k];
                                        }
                                        ss = Encoding.ASCII.GetString(FromHex(TT));
                                    }
                                    else ss = Encoding.ASCII.GetString(buf);
                                }
                                else ss = MerInfo(Parts[i]);
                                ResponseDescription = ResponseDescription + ss + "|";
                            }



                            // Because of the trailing "|", three parts already give four pieces,
                            // the last empty. One or two parts make Resp[2] or Resp[3] throw; the
                            // empty catch keeps the fields assigned before it, and the log line is
                            // skipped.
                            try
                            {
                                string[] Resp = ResponseDescription.Split(new char[] { '|' });
                                TransactionResultAr = Resp[0];
                                TransactionResultEng = Resp[1];
                                ResponseDescriptionAr = Resp[2];
                                ResponseDescriptionEng = Resp[3];
                                 
                                LogsMaker("Response Descirtipn", ResponseDescriptionEng);
                            }
                            catch
                            {

                            }
                        }


                        else if (BuffArr2[1] == "29")
                        {
                            // Terminal ID: the loop stops one piece short of the end. For a
                            // segment followed by a space that piece is the empty trailing one;
                            // for a segment with no space after it, the last value byte is the
                            // piece left out. At most 16 characters are taken.
                            TerminalID = "";

                            int iCntMerchTID = 1;


                            for (int i = 3; i < BuffArr2.Length - 1; i++)
                            {
                                // Each byte has its own try, so a piece that fails to parse is
                                // skipped and the loop goes on. The increment sits after the
                                // conversion inside the try, so a failed piece does not count
                                // toward the 16.
                                try
                                {

                                    if (iCntMerchTID <= 16)
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);

                                        TerminalID = TerminalID + StringValue;
                                    }
                                    iCntMerchTID++;
                                }
                                catch
                                {

                                }

                            }

                             
                            LogsMaker("Terminal ID", TerminalID);
                        }





                        else if (BuffArr2[1] == "30")
                        {
                            try
                            {
                                // Transaction type text is built in a local and stored only after
                                // the whole value decodes, so one bad byte leaves transactionType
                                // unchanged and skips the log call.
                                string transactionTypeTemp = "";
                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    if (BuffArr2[i] != "")
                                    {
                                        string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                        transactionTypeTemp = transactionTypeTemp + StringValue;
                                    }
                                }

                                LogsMaker("Transcation Type", transactionTypeTemp);
                                transactionType = transactionTypeTemp;

                            }
                            catch
                            {



                            }
                        }

                        else if (BuffArr2[1] == "83")
                        {
                            // Tag 83 carries a terminal ID decoded exactly like tag 29: last piece
                            // left out, up to 16 characters, bad bytes skipped without counting.
                            TerminalID = "";

                            int iCntMerchTID = 1;


                            for (int i = 3; i < BuffArr2.Length - 1; i++)
                            {
                                try
                                {

                                    if (iCntMerchTID <= 16)
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);

                                        TerminalID = TerminalID + StringValue;
                                    }
                                    iCntMerchTID++;
                                }
                                catch
                                {

                                }

                            }

                             
                            LogsMaker("Terminal ID", TerminalID);
                        }



                        else if (BuffArr2[1] == "2A")
                        {
                            // Merchant ID: decoded as character codes; the completion check needs
                            // at least nine characters.
                            MerchantID = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                    string StringValue = Char.ConvertFromUtf32(Int32value);
                                    MerchantID = MerchantID + StringValue;
                                }


                            }
                             
                            LogsMaker("Merchant ID", MerchantID);
                        }



                        else if (BuffArr2[1] == "36")
                        {
                            // The completion check needs more than five digits in this field, that
                            // is at least three value bytes, since each byte adds exactly two
                            // digits.
                            AdditinalAmount = "";
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    
                                     // Each byte's hex text is parsed as a decimal number and
                                     // written back as two digits. For example, "00 01 50" gives
                                     // "00" + "01" + "50" = "000150". A byte with a hex letter, such
                                     // as "0A", throws and ends the call with "".
                                     int Int32value = int.Parse(BuffArr2[i]);
                                    string StringValue = Int32value.ToString("D2");
                                    AdditinalAmount = AdditinalAmount + StringValue;
                                }


                            }
                             
                            LogsMaker("Additional Amount", AdditinalAmount);
                        }



                        else if (BuffArr2[1] == "81")
                        {
                            // ECR number: at most 16 decoded characters, counted over non-empty
                            // pieces only.
                            ECRNumber = "";
                            int CountAlreadyRead2 = 0;
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    if (CountAlreadyRead2 < 16)
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);
                                        ECRNumber = ECRNumber + StringValue;
                                    }
                                    CountAlreadyRead2++;
                                }


                            }
                            LogsMaker("ECR", ECRNumber);
                            // int.Parse drops leading zeros, so "0000000000000012" becomes "12".
                            // Text with a non-digit, or a number above 2147483647, throws and the
                            // call returns "". The log call above receives the unparsed text.
                            ECRNumber  = int.Parse(ECRNumber).ToString();
                        }



                        else if (BuffArr2[1] == "84")
                        {
                            // Transaction type code: decoded characters are compared after each
                            // byte, and "200000" becomes "Refund" while "000000" becomes
                            // "Purchase"; any other code stays as decoded text.
                            TransType = "";

                            int CountAlreadyRead2 = 0;
                            for (int i = 3; i < BuffArr2.Length; i++)
                            {

                                if (BuffArr2[i] != "")
                                {
                                    if (CountAlreadyRead2 < 16)
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);
                                        TransType = TransType + StringValue;
                                    }

                                    // Because this test runs inside the loop, a match after six
                                    // bytes renames TransType at once, and any further bytes are
                                    // appended to the name rather than to the code.
                                    if (TransType == "200000") TransType = "Refund";
                                    else if (TransType == "000000") TransType = "Purchase";
                                    CountAlreadyRead2++;
                                }

                                // This log call sits inside the loop, so it runs once for every
                                // piece from index 3, empty pieces included.
                                LogsMaker("Transcation Type", TransType);
                            }


                            if (TransType == "200000") TransType = "Refund";
                            else if (TransType == "000000") TransType = "Purchase";


                            LogsMaker("Transcation Type", TransType);

                        }




                        else if (BuffArr2[1] == "87")
                        {
                            try
                            {
                                // Bank ID: all bytes are decoded inside one try, so a bad byte
                                // stops decoding and keeps the characters read so far, and the log
                                // call after the catch still runs with that partial text.
                                Bank_ID = "";

                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    if (BuffArr2[i] != "")
                                    {
                                        string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                        Bank_ID = Bank_ID + StringValue;
                                    }
                                }
                            }
                            catch
                            {



                            }
                             
                            LogsMaker("Bank ID", Bank_ID);
                        }

                        else if (BuffArr2[1] == "88")
                        {
                            try
                            {
                                // MCC follows the same rule as Bank_ID: one try around the whole
                                // loop, partial text kept on a bad byte, logged either way.
                                MCC = "";

                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    if (BuffArr2[i] != "")
                                    {
                                        string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                        MCC = MCC + StringValue;
                                    }
                                }
                            }
                            catch
                            {



                            }
                             
                            LogsMaker("MCC", MCC);
                        }


                        // terminalModel
                        else if (BuffArr2[1] == "39")
                        {

                            try
                            {
                                // Terminal model: the value decodes to a short text, and only "01"
                                // to "07" select one of seven fixed model names; any other text,
                                // or a bad byte, leaves TerminalModel as "".
                                TerminalModel = "";

                               string type = "";
                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    if (BuffArr2[i] != "")
                                    {
                                        string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                        type = type + StringValue;
                                    }
                                }

                                if (type == "01")
                                {
                                    TerminalModel = "Spectra T1000";
                                }
                                else if (type == "02")
                                {
                                    TerminalModel = "Spectra T300";
                                }
                                else if (type == "03")
                                {
                                    TerminalModel = "VeriFone VX675";
                                }
                                else if (type == "04")
                                {
                                    TerminalModel = "VeriFone VX6753G";
                                }
                                else if (type == "05")
                                {
                                    TerminalModel = "VeriFone VX520";
                                }
                                else if (type == "06")
                                {
                                    TerminalModel = "VeriFone VX520C";
                                }
                                else if (type == "07")
                                {
                                    TerminalModel = "VeriFone VX690";
                                }
                            }
                            catch { }
                             
                            LogsMaker("Terminal Model", TerminalModel);
                        }


                        else if (BuffArr2[1] == "89")
                        {

                            try
                            {
                                // Sent and received time text: decoded like Bank_ID, so a bad byte
                                // keeps the characters read so far and the log still runs.
                                Transaction_Sent_and_Receive_time = "";

                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    if (BuffArr2[i] != "")
                                    {
                                        string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                        Transaction_Sent_and_Receive_time = Transaction_Sent_and_Receive_time + StringValue;
                                    }
                                }
                            }
                            catch
                            {



                            }
                             
                            LogsMaker("Transcation Received and Sent Time", Transaction_Sent_and_Receive_time);
                        }

                        else if (BuffArr2[1] == "90")
                        {

                            try
                            {
                                // Other information: each byte has its own try, so bad bytes are
                                // skipped one at a time and the rest of the value still decodes.
                                otherInfo = "";

                                for (int i = 3; i < BuffArr2.Length; i++)
                                {
                                    try
                                    {
                                        if (BuffArr2[i] != "")
                                        {
                                            string StringValue = Char.ConvertFromUtf32(Convert.ToInt32(BuffArr2[i], 16));
                                            otherInfo = otherInfo + StringValue;
                                        }
                                    }
                                    catch {}
                                    
                                }

                                LogsMaker("Other Info", otherInfo);
                            }
                            catch
                            {

                            }
                        }

                        


                        else if (BuffArr2[1] == "93") // For Terminal Recon.
                        {


                            // Terminal reconciliation: the reply is split again from data, and the
                            // matching segment is cut further on "2C" into fields. tempSepRecon
                            // collects the fields in groups of nine, with room for ten groups.
                            string[] tempSepRecon = new string[10];

                            string[] byteSeparator1 = { "2C" };
                            string[] byteSeparator2 = { "DF" };
                            String AppendReconStr = data;

                            string[] byteArray2 = AppendReconStr.Split(byteSeparator2, StringSplitOptions.None);
                            string[] byteArray1 = new string[1];
                            for (int i = 0; i < byteArray2.Length; i++)
                            {

                                // Trim removes the space after "DF", so the segment is found by
                                // its leading tag. If several segments start with "93", the last
                                // one decides byteArray1 and every one of them adds to
                                // reconFullDataTerminal.
                                if (byteArray2[i].Trim().StartsWith("93"))
                                {
                                    // byteArray1[0] holds the tag and the bytes up to the first
                                    // "2C"; the grouping below starts at index 1.
                                    byteArray1 = byteArray2[i].Split(byteSeparator1, StringSplitOptions.None);


                                    string[] temp3 = byteArray2[i].Trim().Split(' ');
                                    // After Trim, index 0 is the tag, so starting at 2 leaves out
                                    // the tag and the byte after it. reconFullDataTerminal is only
                                    // ever appended to in this method, so its text grows with each
                                    // call that meets this tag.
                                    for (int i2 = 2; i2 < temp3.Length; i2++)
                                    {
                                        // A piece that is empty after Trim, such as one left by
                                        // doubled spaces, throws here and the call returns "".
                                        int Int32value = Convert.ToInt32(temp3[i2].Trim(), 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);
                                        reconFullDataTerminal = reconFullDataTerminal + StringValue;
                                    }


                                }
                            }
                             
                            LogsMaker("Recon full Data Terminal :", reconFullDataTerminal);

                            // c counts completed groups and d counts fields in the current one.
                            // With 23 fields after the first "2C", groups 0 and 1 fill up, c ends
                            // at 2, and the five fields left in group 2 are never read below.
                            int c = 0;
                            int d = 0;
                            for (int i = 1; i < byteArray1.Length; i++)
                            {
                                d++;

                                try
                                {
                                    // tempSepRecon[c] starts as null, which concatenates as empty,
                                    // so each group becomes "|f1|f2|...|f9". Past the tenth group
                                    // the index is out of range and the catch drops those fields
                                    // while the loop goes on.
                                    tempSepRecon[c] = tempSepRecon[c] + "|" + byteArray1[i];
                                }
                                catch (Exception e) { }


                                if (d == 9)
                                {
                                    c++;
                                    d = 0;
                                }
                            }

                            // One result string for each of the first five complete groups; groups
                            // after the fifth are built but not decoded.
                            string tempr1 = "";
                            string tempr2 = "";
                            string tempr3 = "";
                            string tempr4 = "";
                            string tempr5 = "";
                            for (int i = 0; i < c; i++)
                            {

                                // A group reads "|f1|...|f9", so the split gives an empty piece at
                                // 0 and the nine fields at indexes 1 to 9.
                                string[] tempArr1 = tempSepRecon[i].Split(new char[] { '|' });

                                if (i == 0) // first Card
                                {

                                    // Fields 3 to 9 are decoded: each is cut at every "2E", the
                                    // bytes of each piece are decoded as characters and joined
                                    // without the "2E", and a "|" closes the field. A field that
                                    // starts or ends with "2E" leaves a piece that is empty after
                                    // Trim, which throws and makes the call return "".
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {

                                        
                                        string[] tempArr = tempSeparated[i3].Trim().Split(' ');

                                        for (int i4 = 0; i4 < tempArr.Length; i4++)
                                        {

                                            int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                            ss1 = Char.ConvertFromUtf32(Int32value);
                                            tempr1 = tempr1 + ss1;
                                        }
}
                                        tempr1 = tempr1 + "|";
                                    }
                                    string tempred = "";

                                    // Field 1 picks the scheme name by its byte pair, and an
                                    // unknown pair is kept as trimmed hex text. The finished
                                    // string is the seven decoded fields, each followed by "|",
                                    // then that name, for example "a|b|c|d|e|f|g|name".
                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();


                                    tempr1 = tempr1 + tempred;
                                  
                                }


                                else if (i == 1) // Second Card
                                {

                                    // Second group: same field decoding and scheme naming as the
                                    // first, collected in tempr2.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {


                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {
                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr2 = tempr2 + ss1;
                                            }
                                        }


                                            tempr2 = tempr2 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr2 = tempr2 + tempred;

                                    
                                }

                                else if (i == 2) // Third Card
                                {

                                    // Third group: same decoding, collected in tempr3.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {

                                        
                                        string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                        for (int i4 = 0; i4 < tempArr.Length; i4++)
                                        {
                                            int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                            ss1 = Char.ConvertFromUtf32(Int32value);
                                            tempr3 = tempr3 + ss1;
                                        }

                                        }
                                        tempr3 = tempr3 + "|";
                                    }

                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr3 = tempr3 + tempred;

                                    

                                }
                                else if (i == 3) // 4th Card
                                {

                                    // Fourth group: same decoding, collected in tempr4.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {

                                        
                                        string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                        for (int i4 = 0; i4 < tempArr.Length; i4++)
                                        {

                                            int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                            ss1 = Char.ConvertFromUtf32(Int32value);
                                            tempr4 = tempr4 + ss1;
                                        }
                                        }
                                        tempr4 = tempr4 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr4 = tempr4 + tempred;

                                    
                                }



                                else if (i == 4) // 5th Card
                                {

                                    // Fifth group: same decoding, collected in tempr5; there is no
                                    // branch for a sixth group.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {
                                        string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                        for (int i4 = 0; i4 < tempArr.Length; i4++)
                                        {

                                            int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                            ss1 = Char.ConvertFromUtf32(Int32value);
                                            tempr5 = tempr5 + ss1;
                                        }
                                        }
                                        tempr5 = tempr5 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr5 = tempr5 + tempred;
                                }

                                d = 0;
                            }

                            d = 0;

                            // The five strings replace the terminal card fields; a group that was
                            // not complete leaves its field as "".
                            c1InfoTerminal = tempr1;
                            c2InfoTerminal = tempr2;
                            c3InfoTerminal = tempr3;
                            c4InfoTerminal = tempr4;
                            c5InfoTerminal = tempr5;

                        }


                        else if (BuffArr2[1] == "94") // For Host Recon.
                        {
                             

                            // Host reconciliation: the same grouping, field decoding and scheme
                            // naming as the terminal branch, read from the segment that starts
                            // with "94" and stored in the host card fields.
                            string[] tempSepRecon = new string[10];

                            string[] byteSeparator1 = { "2C" };
                            string[] byteSeparator2 = { "DF" };
                            String AppendReconStr = data;

                            string[] byteArray2 = AppendReconStr.Split(byteSeparator2, StringSplitOptions.None);
                            string[] byteArray1 = new string[1];
                            for (int i = 0; i < byteArray2.Length; i++)
                            {

                                // As in the terminal branch, the last segment starting with "94"
                                // decides byteArray1, while each such segment adds to
                                // reconFullDataHost.
                                if (byteArray2[i].Trim().StartsWith("94"))
                                {
                                    byteArray1 = byteArray2[i].Split(byteSeparator1, StringSplitOptions.None);


                                    string[] temp3 = byteArray2[i].Trim().Split(' ');
                                    // Here the loop starts at index 3, so after Trim the tag and
                                    // the next two bytes are left out. reconFullDataHost is only
                                    // appended to in this method, so it grows with each call that
                                    // meets this tag.
                                    for (int i2 = 3; i2 < temp3.Length; i2++)
                                    {
                                        int Int32value = Convert.ToInt32(temp3[i2].Trim(), 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);
                                        reconFullDataHost = reconFullDataHost + StringValue;
                                    }


                                }
                            }
                             
                            LogsMaker("Recon Full Data Host", reconFullDataHost);

                            int c = 0;
                            int d = 0;
                            // Nine fields make one group, exactly as for the terminal data; fields
                            // past the tenth group are dropped by the catch.
                            for (int i = 1; i < byteArray1.Length; i++)
                            {
                                d++;

                                try
                                {
                                    tempSepRecon[c] = tempSepRecon[c] + "|" + byteArray1[i];
                                }
                                catch (Exception e) { }


                                if (d == 9)
                                {
                                    c++;
                                    d = 0;
                                }
                            }

                            string tempr1 = "";
                            string tempr2 = "";
                            string tempr3 = "";
                            string tempr4 = "";
                            string tempr5 = "";
                            // Only complete groups are decoded, and only the first five of them
                            // reach a result string.
                            for (int i = 0; i < c; i++)
                            {

                                string[] tempArr1 = tempSepRecon[i].Split(new char[] { '|' });

                                if (i == 0) // first Card
                                {

                                    // Fields 3 to 9 are decoded with the "2E" pieces joined and a
                                    // "|" after each field; an empty piece throws and the call
                                    // returns "".
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {


                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');

                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {

                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr1 = tempr1 + ss1;
                                            }
                                        }
                                        tempr1 = tempr1 + "|";
                                    }
                                    string tempred = "";

                                    // Field 1 gives the scheme name, or its trimmed hex text when
                                    // the pair is not listed.
                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr1 = tempr1 + tempred;

                                }


                                else if (i == 1) // Second Card
                                {

                                    // Second host group: same decoding as the first, into tempr2.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {

                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {
                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr2 = tempr2 + ss1;
                                            }
                                        }

                                       
                                        tempr2 = tempr2 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr2 = tempr2 + tempred;

                                    

                                }

                                else if (i == 2) // Third Card
                                {

                                    // Third host group: same decoding, into tempr3.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {


                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {
                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr3 = tempr3 + ss1;
                                            }

                                        }


                                        tempr3 = tempr3 + "|";
                                    }

                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr3 = tempr3 + tempred;

                                    

                                }
                                else if (i == 3) // 4th Card
                                {

                                    // Fourth host group: same decoding, into tempr4.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";
                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {


                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {
                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr4 = tempr4 + ss1;
                                            }

                                        }
                                        tempr4 = tempr4 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr4 = tempr4 + tempred;

                                   
                                }



                                else if (i == 4) // 5th Card
                                {

                                    // Fifth host group: same decoding, into tempr5.
                                    for (int i2 = 3; i2 < 10; i2++)
                                    {
                                        string[] sepInt2 = { "2E" };
                                        string[] tempSeparated = tempArr1[i2].Split(sepInt2, StringSplitOptions.None);
                                        string ss1 = "";

                                        for (int i3 = 0; i3 < tempSeparated.Length; i3++)
                                        {

                                            string[] tempArr = tempSeparated[i3].Trim().Split(' ');
                                            for (int i4 = 0; i4 < tempArr.Length; i4++)
                                            {
                                                int Int32value = Convert.ToInt32(tempArr[i4].Trim(), 16);
                                                ss1 = Char.ConvertFromUtf32(Int32value);
                                                tempr5 = tempr5 + ss1;
                                            }
                                        }
                                        tempr5 = tempr5 + "|";
                                    }
                                    string tempred = "";

                                    if (tempArr1[1].Trim().Contains("44 4D"))
                                        tempred = "Maestro";
                                    else if (tempArr1[1].Trim().Contains("4D 43"))
                                        tempred = "Master Card";
                                    else if (tempArr1[1].Trim().Contains("50 31"))
                                        tempred = "Mada";
                                    else if (tempArr1[1].Trim().Contains("56 43"))
                                        tempred = "VISA";
                                    else if (tempArr1[1].Trim().Contains("41 58"))
                                        tempred = "American Express";
                                    else tempred = tempArr1[1].Trim();

                                    tempr5 = tempr5 + tempred;
                                }

                                d = 0;
                            }

                            d = 0;

                            // A group that was not complete leaves its host field as "".
                            c1InfoHost = tempr1;
                            c2InfoHost = tempr2;
                            c3InfoHost = tempr3;
                            c4InfoHost = tempr4;
                            c5InfoHost = tempr5;
                        }


                        else if (BuffArr[0].Contains("00 09"))
                        {

                            // Reached only when the current segment's tag matched none of the
                            // branches above and the text before the first "DF" contains "00 09".
                            // The settings bytes are read from segment 1 whichever segment the
                            // loop is on; if no "0D" is found, or indexing throws into the inner
                            // catch, the loop just goes on.
                            try
                            {
                                // The place of "0D" decides where the values sit. With " 0D 03 31
                                // 30 33 " the pieces are "", "0D", "03", "31", "30", "33", so the
                                // second case applies and Temp[3], Temp[4] and Temp[5] give menu
                                // on, printer off and speed "19200", returned as
                                // "True|False|19200".
                                string[] Temp = BuffArr[1].Split(' ');


                                if (Temp[0].Contains("0D"))
                                {
                                    // In each case "30" means off and "31" means on, and "31" to
                                    // "35" pick one of five speeds; any other byte leaves the
                                    // earlier value of that field in place.
                                    if (Temp[2].Contains("30"))
                                        MenuEnabled = false;
                                    else if (Temp[2].Contains("31"))
                                        MenuEnabled = true;

                                    if (Temp[3].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (Temp[3].Contains("31"))
                                        PrinterEnabled = true;

                                    if (Temp[4].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (Temp[4].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (Temp[4].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (Temp[4].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (Temp[4].Contains("35"))
                                        Terminalspeed = "38400";
                                    // data is cleared before returning so the settings reply is
                                    // not parsed again on the next call.
                                    data = "";
                                     
                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                                else if (Temp[1].Contains("0D"))
                                {
                                    // Same reading with every position shifted one piece to the
                                    // right.
                                    if (Temp[3].Contains("30"))
                                        MenuEnabled = false;
                                    else if (Temp[3].Contains("31"))
                                        MenuEnabled = true;

                                    if (Temp[4].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (Temp[4].Contains("31"))
                                        PrinterEnabled = true;

                                    if (Temp[5].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (Temp[5].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (Temp[5].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (Temp[5].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (Temp[5].Contains("35"))
                                        Terminalspeed = "38400";
                                    data = "";
                                     
                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                                else if (Temp[2].Contains("0D"))
                                {
                                    // Same reading with every position shifted two pieces to the
                                    // right.
                                    if (Temp[4].Contains("30"))
                                        MenuEnabled = false;
                                    else if (Temp[4].Contains("31"))
                                        MenuEnabled = true;

                                    if (Temp[5].Contains("30"))
                                        PrinterEnabled = false;
                                    else if (Temp[5].Contains("31"))
                                        PrinterEnabled = true;

                                    if (Temp[6].Contains("31"))
                                        Terminalspeed = "2400";
                                    else if (Temp[6].Contains("32"))
                                        Terminalspeed = "4800";
                                    else if (Temp[6].Contains("33"))
                                        Terminalspeed = "19200";
                                    else if (Temp[6].Contains("34"))
                                        Terminalspeed = "28800";
                                    else if (Temp[6].Contains("35"))
                                        Terminalspeed = "38400";
                                    data = "";
                                     
                                    LogsMaker("Menu Status", MenuEnabled.ToString());
                                    LogsMaker("Printer Status", PrinterEnabled.ToString());
                                    LogsMaker("Terminal Speed", Terminalspeed.ToString());
                                    return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                                }
                            }
                            catch { }


                        }
                        else
                        {
                            // A segment whose tag, or whose first piece, contains "85" reports the
                            // terminal as available and returns at once without clearing data.
                            if (BuffArr2[1].Contains("85") || BuffArr2[0].Contains("85"))
                            {
                                return "3005|" + "Terminal Available";
                            }
                        }


                    }
                    // The record counts as complete only when all eight fields pass: card number
                    // over 10 characters, terminal ID at least 7, date and time over 9, response
                    // code exactly 3, authorisation code over 5, additional amount over 5,
                    // reference number and merchant ID at least 9. Values kept from earlier calls
                    // count as well.
                    if (CardNumber.Length > 10 && TerminalID.Length >= 7 && DateTime1.Length > 7 && ResponseCode.Length == 3 && AuthResponse.Length > 5 && AdditinalAmount.Length > 5 && RRN.Length >= 9 && MerchantID.Length >= 9 && DateTime1.Length > 9)
                    {


                        // data is cleared first, so the next call does not decode the same
                        // complete reply again.
                        data = "";

                        // The same line goes to three files, each write in its own try so one
                        // failure does not stop the others or the return: FileNameECR plus ".txt"
                        // as given, one under AppDomainpath and one under getDirectoryPath.
                        // StreamWriter with true appends or creates the file, but does not create
                        // a missing folder, which makes that write fail silently.
                        try
                        {
                            StreamWriter sw = new StreamWriter(FileNameECR + ".txt", true);
                            // Fields follow the order of the returned record, with the card number
                            // masked by MaskPan.
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }


                        try
                        {

                            StreamWriter sw = new StreamWriter(AppDomainpath + "Alreza Logs\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }

                        try
                        {

                            StreamWriter sw = new StreamWriter(getDirectoryPath + "Alreza Logs_Directory\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }

                        // The record has 14 |-separated fields in the same order as the file
                        // lines, but carries CardNumber unmasked.
                        return CardNumber + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType;


                    }
                    else
                    {
                        // repeat counts calls that ended incomplete since it was last reset.
                        repeat = repeat + 1;
                        
                        try
                        {
                            // The _repeat file gets the partial record and, on a second line, the
                            // current reply text with the card number bytes masked by MaskPanHex.
                            StreamWriter sw = new StreamWriter(FileNameECR + "_repeat.txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);
                            sw.WriteLine(DateTime.Now + " : " + MaskPanHex(data));
                            sw.Close();
                        }
                        catch { }


                        try
                        {

                            // The partial record also goes to the two logs-folder files, each
                            // write failure ignored on its own.
                            StreamWriter sw = new StreamWriter(AppDomainpath + "Alreza Logs\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }


                        try
                        {

                            StreamWriter sw = new StreamWriter(getDirectoryPath + "Alreza Logs_Directory\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }

                        // Until repeat reaches 10, data is left as it is, so the next call works
                        // from the same text; with calls 1 to 9 ending here it stays, call 10
                        // clears it and repeat restarts at 0. Control then falls to the final
                        // return of "".
                        if (repeat == 10)
                        {
                            data = "";
                            repeat = 0;

                        }


                    }
                }

                else if(data.StartsWith("01 00 0E"))
                {
                    // Reached when there is no tagged field or the reply counts as a terminal ID
                    // or merchant reply, and the text starts with "01 00 0E". Segment 1 must begin
                    // with "83", with or without the space after "DF"; a reply with no "DF" has no
                    // BuffArr[1], so the indexing throws and the call returns "".
                    if (BuffArr[1].StartsWith("83") || BuffArr[1].StartsWith(" 83"))
                    {

                        TerminalID = "";

                        string[] BuffArr2;
                        BuffArr2 = BuffArr[1].Split(' ');
                        
                            TerminalID = "";

                            // Up to 8 characters are taken here, against 16 in the tag branches;
                            // as there, the last piece is left out and a failed byte neither
                            // counts nor stops the loop.
                            int iCntMerchTID = 1;


                            for (int i = 3; i < BuffArr2.Length - 1; i++)
                            {
                                try
                                {

                                    if (iCntMerchTID <= 8)
                                    {
                                        int Int32value = Convert.ToInt32(BuffArr2[i], 16);
                                        string StringValue = Char.ConvertFromUtf32(Int32value);

                                        TerminalID = TerminalID + StringValue;
                                    }
                                    iCntMerchTID++;
                                }
                                catch
                                {

                                }

                            }
                         
                        data= "";
                        
                        LogsMaker("Terminal ID", TerminalID);
                        // Returns "3006|" followed by the ID, for example "3006|ABCD1234", after
                        // clearing data.
                        return "3006" + "|" + TerminalID;
                        
                    }
                }
               




                else
                {

                    // Replies with no usable tags land here. A "DF 85" pair returns before the
                    // clear below, so data keeps this text.
                    if (data.Contains("DF 85"))
                    {
                      
                        return "3005|" + "Terminal Available";
                    }


                    // From here on data is cleared whatever the reply turns out to be.
                    data = "";

                    // Status reply: segment 0 is split on spaces and piece 4 holds the status
                    // byte; for "01 00 02 00 4B" the pieces are "01", "00", "02", "00", "4B",
                    // which selects the reconnect message.
                    if (BuffArr[0].Contains("01 00 02"))
                    {

                        // sw1 is opened in append mode for this reply, and the matching branch
                        // writes one line and closes it. If the open fails, sw1 keeps its earlier
                        // value, the branch's write throws, and its empty catch skips that line.
                        try
                        {
                            sw1 = new StreamWriter( FileNameECR + "_log.txt", true);
                        }
                        catch { }



                        // The current transaction fields, card masked, are appended to the two
                        // logs-folder files on every status reply, whatever the status byte is.
                        try
                        {
                            StreamWriter sw = new StreamWriter(AppDomainpath + "Alreza Logs\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }


                        try
                        {

                            StreamWriter sw = new StreamWriter(getDirectoryPath + "Alreza Logs_Directory\\" + FileNameECR + ".txt", true);
                            sw.WriteLine(DateTime.Now + " : " + MaskPan(CardNumber) + "|" + Amount + "|" + TraceNumber + "|" + DateTime1 + "|" + CardExpirationDate + "|" + RRN + "|" + AuthResponse + "|" + ResponseCode + "|" + TerminalID + "|" + MerchantID + "|" + AdditinalAmount + "|" + ECRNumber + "|" + CardType + "|" + TransType);

                            sw.Close();
                        }
                        catch { }
                        // Every return below is "status byte|message|segment 0", for example
                        // "4B|Re-connect|01 00 02 00 4B"; segment 0 with fewer than five pieces
                        // makes the indexing throw and the call returns "".
                        string[] BuffArr3;
                        BuffArr3 = BuffArr[0].Split(' ');


                        // For two-character pieces Contains acts as equality. The branches are
                        // tried in order and the first match returns; the ones up to "39" also
                        // need "01" in piece 0, while those after it test the status byte alone.
                        if (BuffArr3[4].Contains("4B") && BuffArr3[0].Contains("01"))
                        {
                            // Each branch logs the message, writes it once to sw1 with the current
                            // time, closes sw1, stores it in errorrmsg and returns it.
                            LogsMaker("Terminal action", BuffArr3[4] + "|Re-connect|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Re-connect|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Re-connect|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }

                            errorrmsg = BuffArr3[4] + "|Re-connect|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Re-connect|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("49") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Network is Down Connect Cable|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Network is Down Connect Cable|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Network is Down Connect Cable|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("4D") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Connection Made|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Connection Made|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Connection Made|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Connection Made|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Connection Made|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("46") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Connecting...|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Connecting...|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Connecting...|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }

                            // sendDate and sendTime record when this status arrived; "hh" is the
                            // 12-hour hour without an AM or PM marker, so 1 AM and 1 PM both read
                            // "01".
                            sendDate = DateTime.Now.ToString("dd/MM/yyyy");
                            sendTime = DateTime.Now.ToString("hh:mm:ss");

                            errorrmsg = BuffArr3[4] + "|Connecting...|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Connecting...|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("4A") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Insert SIM|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Insert SIM|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Insert SIM|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Insert SIM|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Insert SIM|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("51") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Connection Closed|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Connection Closed|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Connection Closed|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Connection Closed|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("52") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Transaction Canceled|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Transaction Canceled|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Transaction Canceled|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Transaction Canceled|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Transaction Canceled|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("50") && BuffArr3[0].Contains("01"))
                        {

                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Remove Card|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Remove Card|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Remove Card|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Remove Card|" + BuffArr[0];
                        }

                        else if (BuffArr3[4].Contains("41") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Swipe or Insert|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Swipe or Insert|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Swipe or Insert|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Swipe or Insert|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Swipe or Insert|" + BuffArr[0];
                        }
                        else if (BuffArr3[5].Contains("41") && BuffArr[0].Contains("12 01 00 02 "))
                        {
                            // When piece 0 is not "01", as in "12 01 00 02 00 41 ", the status
                            // sits one piece later at index 5; this sw1 line carries no time
                            // stamp.
                            LogsMaker("Terminal action", BuffArr3[5] + "|Swipe or Insert|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(BuffArr3[5] + "|Swipe or Insert|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[5] + "|Swipe or Insert|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[5] + "|Swipe or Insert|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[5] + "|Swipe or Insert|" + BuffArr[0];
                        }

                        else if (BuffArr3[4].Contains("47") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Closed And Moved to Idle Screen|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("43") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|PIN Entry|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|PIN Entry|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|PIN Entry|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|PIN Entry|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|PIN Entry|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("99") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Card Not Detected|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Card Not Detected|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Card Not Detected|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Card Not Detected|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Card Not Detected|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("42") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|ERROR (No Application or Block Card).|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("44") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Wrong PIN|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Wrong PIN|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Wrong PIN|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Wrong PIN|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Wrong PIN|" + BuffArr[0];
                        }

                        else if (BuffArr3[4].Contains("7A") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Sending Request|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Sending Request|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Sending Request|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }

                            // Like the connecting status, this records sendDate and sendTime in
                            // the same formats, but leaves errorrmsg unchanged.
                            sendDate = DateTime.Now.ToString("dd/MM/yyyy");
                            sendTime = DateTime.Now.ToString("hh:mm:ss");

                            return BuffArr3[4] + "|Sending Request|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("45") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|PIn Quit|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|PIn Quit|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|PIn Quit|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|PIn Quit|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|PIn Quit|" + BuffArr[0];
                        }

                        else if (BuffArr3[4].Contains("55") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Card Scheme Not Supported|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Card Scheme Not Supported|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Card Scheme Not Supported|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("4F") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Paper Out|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Paper Out|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Paper Out|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            // errorrmsg is not set on this path either; the plain text "Paper Out"
                            // is logged once more before returning.
                            LogsMaker("Terminal action", "Paper Out");
                            return BuffArr3[4] + "|Paper Out|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("39") && BuffArr3[0].Contains("01"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Idle Screen|" + BuffArr[0]);
                            try
                            {
                                LogsMaker("Terminal action", BuffArr3[4] + "|Idle Screen|" + BuffArr[0]);
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Idle Screen|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Idle Screen|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Idle Screen|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("6D"))
                        {
                            // From here on only the status byte is tested, so these branches match
                            // whatever piece 0 holds.
                            LogsMaker("Terminal action", BuffArr3[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|INSERT CARD ONLY USE SMARTCARD READER|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("70"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|CARD READ ERROR|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|CARD READ ERROR|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|CARD READ ERROR|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|CARD READ ERROR|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|CARD READ ERROR|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("65"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|BLOCKED CARD|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|BLOCKED CARD|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|BLOCKED CARD|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|BLOCKED CARD|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|BLOCKED CARD|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("66"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|DATA ERROR|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|DATA ERROR|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|DATA ERROR|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|DATA ERROR|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|DATA ERROR|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("53"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|CARD REMOVED|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|CARD REMOVED|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|CARD REMOVED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|CARD REMOVED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|CARD REMOVED|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("71"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "Network Busy|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "Network Busy|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "Network Busy|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "Network Busy|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "Network Busy|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("77"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Maximum Amount Limit Exceeded|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("55"))
                        {
                            // A "55" status reaches this branch only when piece 0 lacks "01",
                            // since the earlier "55" branch takes every other case.
                            LogsMaker("Terminal action", BuffArr3[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|CARD SCHEME NOT SUPPORTED|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("75"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Terminal Not Registered|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Terminal Not Registered|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Terminal Not Registered|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Terminal Not Registered|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Terminal Not Registered|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("56"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|MAX SAF REACHED|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|MAX SAF REACHED|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|MAX SAF REACHED|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("61"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|De_Saf Failed.|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|De_Saf Failed.|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|De_Saf Failed.|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|De_Saf Failed.|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|De_Saf Failed.|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("62"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Saf No Business|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Saf No Business|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Saf No Business|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Saf No Business|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Saf No Business|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("63"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|No host response or Communication Failure|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|No host response or Communication Failure|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|No host response or Communication Failure|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("64"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Reconciliation success.|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Reconciliation success.|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Reconciliation success.|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Reconciliation success.|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Reconciliation success.|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("58"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Card Inserted|" + BuffArr[0]);


                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Card Inserted|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Card Inserted|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Card Inserted|" + BuffArr[0];
                        }
                        else if (BuffArr3[4].Contains("48"))
                        {
                            LogsMaker("Terminal action", BuffArr3[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                            try
                            {
                                sw1.WriteLine(DateTime.Now + " : " + BuffArr3[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                                LogsMaker("Terminal action", BuffArr3[4] + "|Transaction Permission Not Allowed|" + BuffArr[0]);
                                sw1.Close();
                            }
                            catch { }
                            errorrmsg = BuffArr3[4] + "|Transaction Permission Not Allowed|" + BuffArr[0];
                            LogsMaker("Terminal action", errorrmsg);
                            return BuffArr3[4] + "|Transaction Permission Not Allowed|" + BuffArr[0];
                        }
                        // No status matched: sw1 is closed and control falls through to the
                        // end-of-logs line, which returns "".
                        sw1.Close();


                    }

                    else if (BuffArr[0].Contains("00 09"))
                    {
                        // Settings reply without usable tags: read from segment 1 exactly as the
                        // settings check inside the tag loop, but without log calls. A reply with
                        // no "DF" has no segment 1, and the inner catch lets the call fall through
                        // to the end-of-logs line.
                        try
                        {
                            string[] Temp = BuffArr[1].Split(' ');


                            if (Temp[0].Contains("0D"))
                            {
                                if (Temp[2].Contains("30"))
                                    MenuEnabled = false;
                                else if (Temp[2].Contains("31"))
                                    MenuEnabled = true;

                                if (Temp[3].Contains("30"))
                                    PrinterEnabled = false;
                                else if (Temp[3].Contains("31"))
                                    PrinterEnabled = true;

                                if (Temp[4].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (Temp[4].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (Temp[4].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (Temp[4].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (Temp[4].Contains("35"))
                                    Terminalspeed = "38400";
                                data = "";
                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                            else if (Temp[1].Contains("0D"))
                            {
                                if (Temp[3].Contains("30"))
                                    MenuEnabled = false;
                                else if (Temp[3].Contains("31"))
                                    MenuEnabled = true;

                                if (Temp[4].Contains("30"))
                                    PrinterEnabled = false;
                                else if (Temp[4].Contains("31"))
                                    PrinterEnabled = true;

                                if (Temp[5].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (Temp[5].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (Temp[5].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (Temp[5].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (Temp[5].Contains("35"))
                                    Terminalspeed = "38400";
                                data = "";
                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                            else if (Temp[2].Contains("0D"))
                            {
                                if (Temp[4].Contains("30"))
                                    MenuEnabled = false;
                                else if (Temp[4].Contains("31"))
                                    MenuEnabled = true;

                                if (Temp[5].Contains("30"))
                                    PrinterEnabled = false;
                                else if (Temp[5].Contains("31"))
                                    PrinterEnabled = true;

                                if (Temp[6].Contains("31"))
                                    Terminalspeed = "2400";
                                else if (Temp[6].Contains("32"))
                                    Terminalspeed = "4800";
                                else if (Temp[6].Contains("33"))
                                    Terminalspeed = "19200";
                                else if (Temp[6].Contains("34"))
                                    Terminalspeed = "28800";
                                else if (Temp[6].Contains("35"))
                                    Terminalspeed = "38400";

                                data = "";
                                return MenuEnabled.ToString() + "|" + PrinterEnabled.ToString() + "|" + Terminalspeed;
                            }
                        }
                        catch { }                       

                    }
                    else if (BuffArr[0].Contains("01 0A 4A") || (BuffArr[0].Contains("01 0A 4C")))
                    {
                         
                        // Merchant information reply, header "01 0A 4A" or "01 0A 4C": segment 1
                        // is cut at "7C" and decoded part by part as in the tag 91 branch, but no
                        // named merchant fields are filled.
                        string[] Parts = BuffArr[1].Split(new string[] { "7C" }, StringSplitOptions.None);
                        MerchantINFO = "";
                        for (int i = 0; i < Parts.Length; i++)
                        {

                            byte[] buf = FromHex(Parts[i]);
                            string ss;

                            if (!Encoding.ASCII.GetString(buf).Contains("??"))
                            {
                                if (i == 0)
                                {
                                    string[] BuffArr3 = Parts[i].Split(' ');
                                    string TT = "";
                                    for (int k = 3; k < BuffArr3.Length; k++)
                                    {
                                        TT = TT + " " + BuffArr3[k];
                                    }
                                    ss = Encoding.ASCII.GetString(FromHex(TT));
                                }
                                else ss = Encoding.ASCII.GetString(buf);
                            }
                            else ss = MerInfo(Parts[i]);
                            MerchantINFO = MerchantINFO + ss + "|";
                        }

                        // The log call runs before the assignment, so it records the previous
                        // terminalInformation; the new text is returned as "3007|" plus the
                        // |-terminated fields and a newline.
                        LogsMaker("Merchant Info", terminalInformation);
                        terminalInformation = MerchantINFO;

                        return "3007|" + MerchantINFO + "\n";
                    }
                    // Every tagless reply that matched nothing above ends here with data already
                    // cleared.
                    LogsMaker("", "############################################ End of  Logs ############################################" );
                    return "";





                }
                // Reached after an incomplete transaction reply, or after a "01 00 0E" reply whose
                // segment 1 does not start with "83"; on the latter path data is not cleared.
                return "";
            }
            catch (Exception e)
            {
                // Any exception in the body ends here with "", and data keeps whatever value it
                // had when the throw happened.
                return "";
            }



        }

        /// <summary>
        /// Masks a card number for logs: longer than ten characters keeps the first six and last
        /// four, so "1234567890123456" becomes "123456******3456"; five to ten characters keep only
        /// the last four, so "12345678" becomes "****5678".
        /// </summary>
        private static string MaskPan(string pan)
        {
            // null, empty and up to four characters come back unchanged, since nothing would be
            // left to hide.
            if (string.IsNullOrEmpty(pan) || pan.Length <= 4)
                return pan;
            if (pan.Length <= 10)
                return new string('*', pan.Length - 4) + pan.Substring(pan.Length - 4);
            // For exactly eleven characters one star is written: six kept, one masked, four kept.
            return pan.Substring(0, 6) + new string('*', pan.Length - 10) + pan.Substring(pan.Length - 4);
        }

        /// <summary>
        /// Applies MaskPan's rule to raw reply text: in every "DF" segment whose tag is "02",
        /// hidden value bytes are replaced by the byte text "2A", and the segments are joined back
        /// with "DF" so the rest of the text keeps its layout.
        /// </summary>
        private static string MaskPanHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return hex;
            // Splitting on "DF" and joining with "DF" gives back the same text when no segment is
            // changed.
            string[] parts = hex.Split(new string[] { "DF" }, StringSplitOptions.None);
            for (int p = 1; p < parts.Length; p++)
            {
                string[] bytes = parts[p].Split(' ');
                // bytes.Length > 1 guards the tag lookup for a segment with no space in it, such
                // as an empty piece before a leading "DF".
                if (bytes.Length > 1 && bytes[1] == "02")
                {
                    // n counts the non-empty value pieces, so extra or trailing spaces do not
                    // shift the positions used below.
                    int n = 0;
                    for (int i = 3; i < bytes.Length; i++)
                        if (bytes[i] != "") n++;
                    int pos = 0;
                    for (int i = 3; i < bytes.Length; i++)
                    {
                        if (bytes[i] == "") continue;
                        // pos counts value bytes from 0. With n = 12, positions 0 to 5 and 8 to 11
                        // are kept and 6 and 7 replaced; with n = 8 only 4 to 7 are kept; with n
                        // of 4 or less every byte is kept, matching MaskPan.
                        bool keep = n > 10 ? (pos < 6 || pos >= n - 4) : pos >= n - 4;
                        if (!keep) bytes[i] = "2A";
                        pos++;
                    }
                    // Joining with single spaces rebuilds the segment as it was, since splitting
                    // on ' ' kept the empty pieces in their places.
                    parts[p] = string.Join(" ", bytes);
                }
            }
            return string.Join("DF", parts);
        }
    }
}
