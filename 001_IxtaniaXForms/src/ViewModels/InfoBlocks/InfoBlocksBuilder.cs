/*
 * Turns a ValueGroup tree from data into an InfoGroup tree of view-model blocks. Build creates a
 * fresh InternalBuilder for each call, and its deepLevel counter tracks nesting while groups are
 * built recursively, so one call's depth never leaks into another. A group gets a layout-specific
 * container when it declares a layout and subgroups, and a plain titled group otherwise or when
 * the layout build fails. ConvertTagInfo then maps each data Value to zero or more blocks through
 * ordered checks on Tipo, icon, subtitle, flags and financial type, rewriting the Value in place
 * as it goes.
 */
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Statics;
using Ixtania.XForms.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using static Ixtania.XForms.Data.Interfaces.GenericValueStructure.ValueGroup;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class InfoBlocksBuilder
    {
        /// <summary>
        /// Compared after lowercasing the group's Distribucion or Tipo, so data may use any case.
        /// </summary>
        private const string SCROLL_NAME = "scroll";
        private const string LIST_NAME = "lista";
        private const string ESCALA_NAME = "escala";

        /// <summary>
        /// Codes matched against a value's Tipo ignoring case; EUR and COMPRA values are retyped as
        /// TXT before block selection, and COMPRA is also written into Valor2 as a buy marker.
        /// </summary>
        public const string TYPE_TEXT = "TXT";
        public const string TYPE_NUM = "NUM";
        public const string TYPE_PHONE = "TLF";
        public const string TYPE_EMAIL = "EMAIL";
        public const string TYPE_URL = "URL";
        public const string TYPE_RESTRICTED = "CAPADO";
        public const string TYPE_CHART = "GRAFICO";
        public const string TYPE_ADDRESS = "DIRECC";
        public const string TYPE_FAX = "FAX";
        public const string TYPE_MONEY = "EUR";
        public const string TYPE_PASS = "PASS";
        public const string TYPE_PURCHASE = "COMPRA";

        /// <summary>
        /// Each call uses a new InternalBuilder, so depth starts at 0 every time.
        /// </summary>
        public static InfoGroup Build(ValueGroup group)
        {
            return new InternalBuilder().Build(group);
        }

        private class InternalBuilder
        {
            /// <summary>
            /// Current nesting depth, raised on entry to and lowered on exit from BuildInfoGroup
            /// and BuildGroupWithLayout; new groups copy it into Level, so every raise needs its
            /// matching lower.
            /// </summary>
            private int deepLevel = 0;

            /// <summary>
            /// A group of type "escala" that also has an Escala list becomes a scale control. Any
            /// other group gets plain data blocks appended after its layout and subgroups, once: a
            /// group built with its layout already holds them.
            /// </summary>
            public InfoGroup Build(ValueGroup group)
            {
                InfoGroup infoGroup = BuildInfoGroup(group);
                // Escala must be non-null because each scale element reads group.Escala to set its
                // icon.
                if (!string.IsNullOrEmpty(group.Tipo) && group.Tipo.ToLower().Equals(ESCALA_NAME) && group.Escala != null)
                {
                    BuildScaleControl(infoGroup, group);
                }
                else if (infoGroup.GetType() == typeof(TitledInfoGroup))
                {
                    // Exact type test, not "is": any subclass of TitledInfoGroup fails it.
                    AppendSimpleDataBlocks(infoGroup, group);
                }
                return infoGroup;
            }

            /// <summary>
            /// Places the group's values ahead of everything already in infoGroup while keeping
            /// their data order: values are walked backwards and each block is inserted at index 0.
            /// Example: values A, B over existing [S] insert B and then A, ending [A, B, S]. A
            /// text-like block whose Text parses as an int, such as "3", becomes a ScaleElementInfo
            /// colored from group.Escala; any other block, such as "3.5", keeps its type but loses
            /// its Name.
            /// </summary>
            private void BuildScaleControl(InfoGroup infoGroup, ValueGroup group)
            {
                var parsedData = group?.Valores?.ParsedData ?? new List<Value>();
                foreach (var value in parsedData.Reverse())
                {
                    var infoBlocks = ConvertTagInfo(value);
                    if (infoBlocks != null)
                    {
                        foreach (var infoBlock in infoBlocks.Reverse())
                        {
                            int i;
                            // TextInfo includes its subclasses, so email, phone, URL and
                            // restricted blocks also qualify when their Text is an integer.
                            if (infoBlock is TextInfo && int.TryParse(((TextInfo)infoBlock).Text, out i))
                            {
                                infoGroup.InfoElements.Insert(0, new ScaleElementInfo((TextInfo)infoBlock, group));
                            }
                            else
                            {
                                infoBlock.Name = "";
                                infoGroup.InfoElements.Insert(0, infoBlock);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// A group with both a layout and subgroups goes to BuildGroupWithLayout; any other
            /// group becomes a plain titled group whose subgroups are each built as layout groups,
            /// not through Build. If UnrecognizedLayoutException escapes either path, the partial
            /// result is dropped and the group is rebuilt plain, with its subgroups going through
            /// Build so each can choose its own form.
            /// </summary>
            private InfoGroup BuildInfoGroup(ValueGroup group)
            {
                // Top-level calls start at 0 and reach 1 here; a plain group then gets Level 1,
                // and a layout group, which raises the depth once more, gets Level 2.
                deepLevel++;
                InfoGroup infoGroup = null;
                try
                {
                    if (group.HasLayout && group.HasGroups)
                    {
                        infoGroup = BuildGroupWithLayout(group);
                    }
                    else
                    {
                        infoGroup = BuildGroupWithoutLayout(group);
                        // The null-propagating chain falls back to an empty list, so a group
                        // without Valores or Agrupacion adds no children.
                        var groups = group?.Valores?.Agrupacion ?? new List<ValueGroup>();
                        if (groups != null)
                        {
                            foreach (var subGroup in groups)
                            {
                                var childInfoGroup = BuildGroupWithLayout(subGroup);
                                infoGroup.InfoElements.Add(childInfoGroup);
                            }
                        }
                    }
                }
                catch (UnrecognizedLayoutException)
                {
                    // The layout build that threw had already raised the depth; lowering it here
                    // undoes that, so the fallback group and its recursive children take this
                    // group's level and the decrement below balances.
                    deepLevel--;
                    infoGroup = BuildGroupWithoutLayout(group);

                    // Unlike the try path, children go through Build, so each subgroup again picks
                    // layout or plain form and receives its data blocks.
                    foreach (var subGroup in group?.Valores?.Agrupacion ?? new List<ValueGroup>())
                    {
                        infoGroup.InfoElements.Add(Build(subGroup));
                    }
                }
                deepLevel--;

                return infoGroup;
            }

            /// <summary>
            /// Converts the group's values into blocks placed before any children already present,
            /// in data order, then puts the Introduccion label first and the action block last.
            /// Example: a subgroup S already added, values V1 and V2, an introduction and an action
            /// give [label, V1, V2, S, action].
            /// </summary>
            private void AppendSimpleDataBlocks(InfoGroup infoGroup, ValueGroup group)
            {
                // Distribucion "scroll" flags every value as an icon control and Tipo "lista"
                // flags every value as a list item; ConvertTagInfo checks these flags ahead of the
                // plain icon and text cases.
                bool isListHorizontal = group != null && !string.IsNullOrEmpty(group.Distribucion) && group.Distribucion.ToLower().Equals(SCROLL_NAME);
                bool isListTermometer = group != null && !string.IsNullOrEmpty(group.Tipo) && group.Tipo.ToLower().Equals(LIST_NAME);
                foreach (var value in (group?.Valores?.ParsedData ?? new List<Value>()).Reverse())
                {
                    if (isListHorizontal)
                    {
                        value.IsIconControl = true;
                    }
                    if (isListTermometer)
                    {
                        value.IsListItemControl = true;
                    }
                    // Runs before ConvertTagInfo, whose trapezoid and financial checks read
                    // value.FinancialType; the call receives the group's Tipo.
                    value.SetFinancialType(group.Tipo);
                    var infoBlocks = ConvertTagInfo(value);
                    if (infoBlocks != null)
                    {
                        foreach (var infoBlock in infoBlocks.Reverse())
                        {
                            infoGroup.InfoElements.Insert(0, infoBlock);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(group.Introduccion))
                {
                    infoGroup.InfoElements.Insert(0, new LabelBlock() { Name = group.Introduccion });
                }

                if (group.Accion != null)
                {
                    // Appended after the loop, so the action block ends the list; its Name carries
                    // the button text.
                    infoGroup.InfoElements.Add(new ActionBlock() { Name = group.Accion.Texto_Boton, Type = group.Accion.Tipo });
                }
            }

            /// <summary>
            /// Returns a TitledInfoGroup at the current depth with the group's help and scale in
            /// both branches; GroupText is set only when HasTitle is true. No children are added
            /// here.
            /// </summary>
            private InfoGroup BuildGroupWithoutLayout(ValueGroup group)
            {
                InfoGroup infoGroup;
                if (group.HasTitle)
                {
                    infoGroup = new TitledInfoGroup
                    {
                        GroupText = group.Literal,
                        Level = deepLevel,
                        Help = group.Ayuda,
                        Escala = group.Escala
                    };
                }
                else
                {
                    infoGroup = new TitledInfoGroup
                    {
                        Level = deepLevel,
                        Help = group.Ayuda,
                        Escala = group.Escala
                    };
                }

                return infoGroup;
            }

            /// <summary>
            /// Picks the container class from the layout named by Distribucion, or by Tipo when
            /// Distribucion is empty, then adds each subgroup built through Build and finally the
            /// group's own data blocks. A subgroup whose build throws or returns null is left out
            /// and the rest continue. A layout outside the mapped kinds throws
            /// NotImplementedException, which this method does not catch.
            /// </summary>
            private InfoGroup BuildGroupWithLayout(ValueGroup group)
            {
                // Raised on top of BuildInfoGroup's increment, so a layout group sits one level
                // deeper than a plain group built at the same call depth.
                deepLevel++;
                InfoGroup infoGroup;
                var type = LayoutDistributionsConstants.GetLayout(!string.IsNullOrEmpty(group.Distribucion) ? group.Distribucion : group.Tipo);
                if (type == LayoutType.CAROUSEL)
                {
                    infoGroup = new CarouselSlideInfoGroup
                    {
                        GroupText = group.Literal,
                        Level = deepLevel,
                        Help = group.Ayuda,
                        Cabecera = group.cabecera
                    };
                }
                else if (type == LayoutType.HORIZONTAL_SCROLL)
                {
                    // Level is fixed at 3 whatever the depth, unlike the other containers, which
                    // take deepLevel.
                    infoGroup = new HorizontalSlideInfoGroup
                    {
                        GroupText = group.Literal,
                        Level = 3,
                        Help = group.Ayuda,
                        Cabecera = group.cabecera
                    };
                }
                else if (type == LayoutType.POSICIONAMIENTO_ACTIVO_PASIVO
                    || type == LayoutType.POSICIONAMIENTO_VENTAS_RESULTADOS
                    || type == LayoutType.POSICIONAMIENTO_RATIOS)
                {
                    infoGroup = new PosicionamientoFinancieroInfoGroup
                    {
                        GroupText = group.Literal,
                        Level = deepLevel,
                        Help = group.Ayuda,
                        Cabecera = group.cabecera,
                        Layout = type
                    };
                }
                else
                {
                    throw new NotImplementedException("¿Introduced a new constant and forgot to map it to a view element?");
                }

                var groups = group?.Valores?.Agrupacion ?? new List<ValueGroup>();
                if (groups != null)
                {
                    foreach (var subGroup in groups)
                    {
                        try
                        {
                            var childInfoGroup = Build(subGroup);
                            if (childInfoGroup != null)
                            {
                                infoGroup.InfoElements.Add(childInfoGroup);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // Runs after the subgroup loop, and because data blocks are inserted at index 0
                // they end up ahead of the subgroups.
                AppendSimpleDataBlocks(infoGroup, group);

                deepLevel--;
                return infoGroup;
            }

            /// <summary>
            /// Chooses one block kind per value by testing conditions in a fixed order, and the
            /// first match wins. Order matters where one test is narrower than another: the
            /// trapezoid and financial-subtitle cases must precede the plain financial and subtitle
            /// cases, which must precede plain icon, which precedes plain text. Returns null when
            /// nothing matches; URL values may yield several blocks.
            /// </summary>
            private IEnumerable<InfoBlock> ConvertTagInfo(Value value)
            {
                // COMPRA values become text with the COMPRA marker in Valor2, which the
                // icon-control case later reads as a buy button; since Tipo is now TXT, the money
                // rewrite below never applies to them.
                if (IsPurchaseType(value))
                {
                    value.Tipo = TYPE_TEXT;
                    value.Valor2 = TYPE_PURCHASE;
                }

                // EUR values are formatted and retyped as TXT so they carry on through the text
                // and icon cases; only one of Valor2 and Valor_2 is formatted, with Valor2 taking
                // priority when non-null.
                if (IsMoneyInfo(value))
                {
                    value.Tipo = TYPE_TEXT;
                    value.Valor = NumericFormatter.FormatEuros(value.Valor);
                    if (value.Valor2 != null)
                    {
                        value.Valor2 = NumericFormatter.FormatEuros(value.Valor2);
                    }
                    else if (value.Valor_2 != null)
                    {
                        value.Valor_2 = NumericFormatter.FormatEuros(value.Valor_2);
                    }
                }

                // Editable "1" or "0" on a TXT value yields an edit field; only "1" makes it
                // editable, and the same flag enables a password field.
                bool isEditable = "1".Equals(value.Editable);
                if (IsEditBlock(value) && IsTextBlock(value))
                {
                    return new InfoBlock[] {
                        new EditTextInfo
                        {
                            Name = value.Literal,
                            Text = value.Valor,
                            Editable = isEditable
                        }
                    };
                }

                // Tested before every type case: any value with a non-blank Redireccion.LINT
                // becomes a PersonInfo whatever its Tipo, unless it has already become an edit
                // field.
                if (IsPersonBlock(value))
                {
                    return new InfoBlock[] {
                        new PersonInfo
                        {
                            Name = value.Literal,
                            Title = value.Valor,
                            Redireccion = value.Redireccion
                        }
                    };
                }

                // Subtitle here and in the following icon cases prefers Valor_2 when non-empty,
                // else Valor2.
                if (IsTrapezoidFinancial(value))
                {
                    return new InfoBlock[] {
                        new IconTrapezoidInfo
                        {
                            Icon = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Text = value.Valor,
                            Subtitle = !string.IsNullOrEmpty(value.Valor_2) ? value.Valor_2 : value.Valor2
                        }
                    };
                }

                // Must precede IsIconFinancial, because every value this test accepts also passes
                // that one; only dato_grafico separates them.
                if (IsIconFinancialSubtitle(value))
                {
                    return new InfoBlock[] {
                        new IconFinancialSubtitleInfo
                        {
                            Icon = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Text = value.Valor,
                    dato_grafico = value.dato_grafico,
                            Subtitle = !string.IsNullOrEmpty(value.Valor_2) ? value.Valor_2 : value.Valor2
                        }
                    };
                }

                if (IsIconFinancial(value))
                {
                    return new InfoBlock[] {
                        new IconFinancialInfo
                        {
                            Icon = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Text = value.Valor,
                            Subtitle = !string.IsNullOrEmpty(value.Valor_2) ? value.Valor_2 : value.Valor2
                        }
                    };
                }

                if (IsIconInfoWithSubtitle(value))
                {
                    return new InfoBlock[] {
                        new IconWithSubtitleInfo
                        {
                            Icon = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Text = value.Valor,
                            Subtitle = !string.IsNullOrEmpty(value.Valor_2) ? value.Valor_2 : value.Valor2
                        }
                    };
                }

                if (IsPasswordBlock(value))
                {
                    return new InfoBlock[] {
                        new PasswordInfo
                        {
                            Name = value.Literal,
                            Enabled = isEditable
                        }
                    };
                }

                // The list flag is tested before the scroll flag, so a value carrying both becomes
                // a PersonInfo with no redirect.
                if (IsListItemControl(value))
                {
                    return new InfoBlock[] {
                        new PersonInfo
                        {
                            Name = value.Literal,
                            Title = value.Valor
                        }
                    };
                }

                // Example: a COMPRA value arrives with Valor2 "COMPRA", so IsBuyButton is true and
                // the subtitle is empty; any other Valor2 becomes the subtitle.
                if (IsIconControl(value))
                {
                    return new InfoBlock[] {
                        new ScrollIconInfo
                        {
                            Icono = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Parametro = value.Parametro,
                            Texto = value.Valor,
                            IsBuyButton = value.Valor2 == TYPE_PURCHASE,
                            Subtitulo = value.Valor2 == TYPE_PURCHASE ? "" : value.Valor2
                        }
                    };
                }

                if (IsIconInfo(value))
                {
                    return new InfoBlock[] {
                        new IconInfo
                        {
                            Icon = IconImageRecognizer.Recognize(value.Id_Icono),
                            Name = value.Literal,
                            Text = value.Valor
                        }
                    };
                }

                // Reached by TXT and FAX values that no earlier case took, meaning no icon, edit
                // setting, redirect or control flag.
                if (IsTextBlock(value) || IsFaxBlock(value))
                {
                    return new InfoBlock[] {
                        new TextInfo
                        {
                            Name = value.Literal,
                            Text = value.Valor
                        }
                    };
                }

                // NUM values land here only without an icon; with one, IsIconInfo or a financial
                // case took them.
                if (IsNumericBlock(value))
                {
                    return new InfoBlock[] {
                        new TextInfo
                        {
                            Name = value.Literal,
                            Text = value.Valor
                        }
                    };
                }

                if (IsRestrictedBlock(value))
                {
                    return new InfoBlock[] {
                        new RestrictedInfo
                        {
                            Name = value.Literal,
                            Text = value.Valor,
                            RedirectTo = LinkRecognizer.Recognize(value.Redireccion?.LINT)
                           }
                    };
                }

                // One UrlInfo per entry of the semicolon-separated Valor, with empty entries
                // dropped and the value's label shared by all. Example: "a;;b;" gives two blocks,
                // with Url a and Url b.
                if (IsUrlBlock(value))
                {
                    var list = new List<UrlInfo>();
                    foreach (var _value in value.Valor.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        list.Add(new UrlInfo
                        {
                            Name = value.Literal,
                            Url = _value
                        });
                    }
                    return list;
                }

                if (IsAddressBlock(value))
                {
                    return new InfoBlock[] {
                        new AddressInfo
                        {
                            Name = value.Literal,
                            Descripcion = value.Valor,
                            Url = value.Valor_Google
                        }
                    };
                }

                if (IsPhoneBlock(value))
                {
                    return new InfoBlock[] {
                        new PhoneInfo
                        {
                            Name = value.Literal,
                            PhoneNumber = value.Valor
                        }
                    };
                }

                if (IsEmailBlock(value))
                {
                    return new InfoBlock[] {
                        new EmailInfo
                        {
                            Name = value.Literal,
                            Email = value.Valor
                        }
                    };
                }

                if (IsChartBlock(value))
                {
                    return new InfoBlock[] {
                        ConvertPlot(value)
                    };
                }

                // No recognized kind: both callers test for null and add nothing for this value.
                return null;
            }
        }

        /// <summary>
        /// Only the exact strings "1" and "0" count; null or any other text means the value is not
        /// an edit field.
        /// </summary>
        private static bool IsEditBlock(Value value)
        {
            return "1".Equals(value.Editable)
                || "0".Equals(value.Editable);
        }

        /// <summary>
        /// Null-safe on Redireccion; a LINT made only of spaces does not count.
        /// </summary>
        public static bool IsPersonBlock(Value valueTag)
        {
            return valueTag.Redireccion != null && !string.IsNullOrWhiteSpace(valueTag.Redireccion.LINT);
        }

        /// <summary>
        /// Each type test compares its constant with Tipo ignoring case and is false for a null
        /// Tipo, because the constant is the receiver.
        /// </summary>
        public static bool IsRestrictedBlock(Value valueTag)
        {
            return TYPE_RESTRICTED.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsTextBlock(Value valueTag)
        {
            return TYPE_TEXT.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPasswordBlock(Value valueTag)
        {
            return TYPE_PASS.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNumericBlock(Value valueTag)
        {
            return TYPE_NUM.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsEmailBlock(Value valueTag)
        {
            return TYPE_EMAIL.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPhoneBlock(Value valueTag)
        {
            return TYPE_PHONE.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsUrlBlock(Value valueTag)
        {
            return TYPE_URL.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsAddressBlock(Value valueTag)
        {
            return TYPE_ADDRESS.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsFaxBlock(Value valueTag)
        {
            return TYPE_FAX.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsChartBlock(Value valueTag)
        {
            return TYPE_CHART.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsMoneyInfo(Value valueTag)
        {
            return TYPE_MONEY.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsPurchaseType(Value valueTag)
        {
            return TYPE_PURCHASE.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsListItemControl(Value valueTag)
        {
            return valueTag.IsListItemControl;
        }

        public static bool IsIconControl(Value valueTag)
        {
            return valueTag.IsIconControl;
        }

        /// <summary>
        /// TXT or NUM with a non-blank Id_Icono; the stricter icon tests below all build on this
        /// one.
        /// </summary>
        public static bool IsIconInfo(Value valueTag)
        {
            return (TYPE_TEXT.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase)
                || TYPE_NUM.Equals(valueTag.Tipo, StringComparison.OrdinalIgnoreCase))
                && !string.IsNullOrWhiteSpace(valueTag.Id_Icono);
        }

        public static bool IsEscalaBlock(Value valueTag)
        {
            return valueTag.Tipo.ToLower() == ESCALA_NAME;
        }

        /// <summary>
        /// An icon value whose FinancialType is VALORES_BURSATILES_RIESGO; unlike the other
        /// financial tests, no subtitle is required.
        /// </summary>
        public static bool IsTrapezoidFinancial(Value valueTag)
        {
            return IsIconInfo(valueTag)
                && valueTag.FinancialType == FinancialEnum.VALORES_BURSATILES_RIESGO;
        }

        /// <summary>
        /// Needs a subtitle: Valor2 counts once non-null, even if empty, while Valor_2 counts only
        /// when it has non-space text.
        /// </summary>
        public static bool IsIconFinancial(Value valueTag)
        {
            if (IsIconInfo(valueTag)
                && (valueTag.Valor2 != null || !string.IsNullOrWhiteSpace(valueTag.Valor_2)))
            {
                return valueTag.FinancialType == FinancialEnum.VALORES_BURSATILES
                    || valueTag.FinancialType == FinancialEnum.BASICOS;
            }

            return false;
        }

        public static bool IsIconFinancialSubtitle(Value valueTag)
        {
            return IsIconFinancial(valueTag) && valueTag.dato_grafico != null;
        }

        /// <summary>
        /// Same subtitle rule as IsIconFinancial with no FinancialType requirement, so
        /// ConvertTagInfo tests it only after the financial cases.
        /// </summary>
        public static bool IsIconInfoWithSubtitle(Value valueTag)
        {
            return IsIconInfo(valueTag)
                && (valueTag.Valor2 != null || !string.IsNullOrWhiteSpace(valueTag.Valor_2));
        }

        /// <summary>
        /// Builds an area chart from the value's labels and points; both axes keep IsDate false,
        /// and Valores keeps the raw points next to the converted Points.
        /// </summary>
        private static AreaChartInfo ConvertPlot(Value value)
        {
            return new AreaChartInfo()
            {
                ChartTitle = value.Literal,
                Type = ChartType.AREA,
                XAxisConfig = new AxisConfig()
                {
                    Title = value.Titulo_X
                },
                YAxisConfig = new AxisConfig()
                {
                    Title = value.Titulo_Y
                },
                Points = GetValidChartPoints(value.Valores),
                Valores = value.Valores,
            };
        }

        /// <summary>
        /// Pairs each entry's ParsedX with its ParsedY into a Xamarin.Forms Point, up to the length
        /// GetMinValue returns. Both arrays come from the same list, so five entries give five
        /// points.
        /// </summary>
        private static IList<Xamarin.Forms.Point> GetValidChartPoints(IList<ChartValuePoint> values)
        {
            IList<Xamarin.Forms.Point> points = new List<Xamarin.Forms.Point>();
            var xValues = values.Select(point => point.ParsedX).ToArray();
            var yValues = values.Select(point => point.ParsedY).ToArray();
            int min = GetMinValue(xValues, yValues);
            for (int i = 0; i < min; i++)
            {
                points.Add(new Xamarin.Forms.Point(xValues[i], yValues[i]));
            }
            return points;
        }

        /// <summary>
        /// Returns the shorter length, or the shared length when the two are equal; for example,
        /// lengths 4 and 6 give 4.
        /// </summary>
        private static int GetMinValue(double[] xValues, double[] yValues)
        {
            if (xValues.Length <= yValues.Length)
            {
                return xValues.Length;
            }
            else
            {
                return yValues.Length;
            }

        }
    }
}
