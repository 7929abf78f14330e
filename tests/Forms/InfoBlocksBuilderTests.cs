
/*
 * Turns JSON server replies into ValueGroup objects, passes them to InfoBlocksBuilder.Build and
 * checks the tree of groups and blocks it returns. The first test maps each value type in one flat
 * group to its block class, keeping server order. The second shows how a group's Distribucion
 * layout and a subgroup's Tipo choose the group and block classes, including the fallback when one
 * layout is not recognized.
 */
using System.Linq;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Utils.Enum;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Newtonsoft.Json;
using Xunit;

namespace Ixtania.Tests.Forms
{
    public class InfoBlocksBuilderTests
    {
        private static InfoGroup Build(string json)
        {
            // The JSON literals are written with single quotes and every one is turned into a
            // double quote before deserializing, so no text in them may contain an apostrophe.
            return InfoBlocksBuilder.Build(JsonConvert.DeserializeObject<ValueGroup>(json.Replace('\'', '"')));
        }

        [Fact]
        public void EachValueTypeBecomesItsBlockInServerOrder()
        {
            // A Spanish culture is set so that the EUR value 1500 formats as "1.500 €" in the
            // check further down.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
            var group = (TitledInfoGroup)Build(@"{'Literal':'Datos','Introduccion':'Intro','Accion':{'Texto_Boton':'Pedir','Tipo':'X'},
                'Valores':{'Dato':[
                    {'Literal':'Nombre','Tipo':'TXT','Valor':'Acme'},
                    {'Literal':'Tel','Tipo':'TLF','Valor':'910000000'},
                    {'Literal':'Correo','Tipo':'EMAIL','Valor':'a@b.es'},
                    {'Literal':'Web','Tipo':'URL','Valor':'a.es;;b.es'},
                    {'Literal':'Sede','Tipo':'DIRECC','Valor':'Calle 1','Valor_Google':'Calle+1'},
                    {'Literal':'Ventas','Tipo':'CAPADO','Valor':'***','Redireccion':{'LINT':''}},
                    {'Literal':'Capital','Tipo':'EUR','Valor':'1500'},
                    {'Literal':'Admin','Tipo':'TXT','Valor':'Ana','Redireccion':{'LINT':'TO_FICHA_ADM','LINT_KEY':'Ana'}},
                    {'Literal':'Evolucion','Tipo':'GRAFICO','Valores':[{'X':'1','Y':'2'},{'X':'2','Y':'3'}]},
                    {'Literal':'Raro','Tipo':'???','Valor':'x'}]}}");

            Assert.Equal("Datos", group.GroupText);
            var types = group.InfoElements.Select(x => x.GetType().Name).ToArray();
            // Ten values give twelve blocks besides nothing for the unknown type: a LabelBlock
            // comes first and an ActionBlock last, the URL value splits into two UrlInfo, the EUR
            // value becomes a TextInfo, and the TXT value with a TO_FICHA_ADM redirect becomes a
            // PersonInfo. The value of type ??? yields no block.
            Assert.Equal(new[] { "LabelBlock", "TextInfo", "PhoneInfo", "EmailInfo", "UrlInfo", "UrlInfo", "AddressInfo",
                "RestrictedInfo", "TextInfo", "PersonInfo", "AreaChartInfo", "ActionBlock" }, types);

            var urls = group.InfoElements.OfType<UrlInfo>().Select(x => x.Url);
            // Splitting 'a.es;;b.es' on semicolons would give an empty middle part; the expected
            // two URLs show that empty parts are dropped.
            Assert.Equal(new[] { "a.es", "b.es" }, urls);
            // The address block's Url comes from Valor_Google, not from the displayed Valor.
            Assert.Equal("Calle+1", group.InfoElements.OfType<AddressInfo>().Single().Url);
            // A redirect whose LINT is empty maps to TO_NOWHERE, as in LinkRecognizer's tests.
            Assert.Equal(Link.TO_NOWHERE, group.InfoElements.OfType<RestrictedInfo>().Single().RedirectTo);
            // Index 8 is the Capital value: index 0 is the LabelBlock, and the split URL takes
            // places 4 and 5.
            Assert.Equal("1.500 €", ((TextInfo)group.InfoElements[8]).Text);
            Assert.Equal("TO_FICHA_ADM", group.InfoElements.OfType<PersonInfo>().Single().Redireccion.LINT);
            Assert.Equal(2, group.InfoElements.OfType<AreaChartInfo>().Single().Points.Count);
        }

        [Fact]
        public void LayoutsAndGroupTypesChooseTheirGroups()
        {
            var card = Build(@"{'Literal':'Ficha','Valores':{'AGRUPACION_N2':[
                {'Literal':'Informes','Distribucion':'scroll','Valores':{'Dato':[
                    {'Literal':'RAI','Tipo':'COMPRA','Valor':'5','Parametro':'rai'},
                    {'Literal':'Estado','Tipo':'TXT','Valor':'Activa','Valor2':'desde 2001'}]}},
                {'Literal':'Fotos','Distribucion':'slide','Valores':{'Dato':[{'Literal':'A','Tipo':'TXT','Valor':'1'}]}},
                {'Literal':'Mercado','Distribucion':'ratios','Valores':{'AGRUPACION_N3':[
                    {'Literal':'Bolsa','Tipo':'VALORES_BURSATILES','Valores':{'Dato':[
                        {'Literal':'Cotizacion','Tipo':'NUM','Valor':'10','Valor2':'+1','Id_Icono':'1'}]}},
                    {'Literal':'Riesgo','Tipo':'VALORES_BURSATILES_RIESGO','Valores':{'Dato':[
                        {'Literal':'Rating','Tipo':'NUM','Valor':'3','Id_Icono':'2'}]}},
                    {'Literal':'Escala','Tipo':'escala','Escala':[{'Valor':'A','Valor_Sector':'7','Rango':'1'}],
                        'Valores':{'Dato':[{'Literal':'Nota','Tipo':'NUM','Valor':'7'}]}}]}}]}}");

            var groups = card.InfoElements.Cast<InfoGroup>().ToList();
            // The scroll layout becomes a HorizontalSlideInfoGroup of ScrollIconInfo. The COMPRA
            // value is a buy button that keeps its Parametro and has an empty Subtitulo, while the
            // TXT value is not a buy button and takes Valor2 as its Subtitulo.
            var icons = Assert.IsType<HorizontalSlideInfoGroup>(groups[0]).InfoElements.Cast<ScrollIconInfo>().ToList();
            Assert.True(icons[0].IsBuyButton);
            Assert.Equal("rai", icons[0].Parametro);
            Assert.Equal("", icons[0].Subtitulo);
            Assert.False(icons[1].IsBuyButton);
            Assert.Equal("desde 2001", icons[1].Subtitulo);
            // The slide layout becomes a CarouselSlideInfoGroup.
            Assert.IsType<CarouselSlideInfoGroup>(groups[1]);

            // The ratios layout becomes a PosicionamientoFinancieroInfoGroup, and each subgroup's
            // Tipo picks its single block. VALORES_BURSATILES gives an IconFinancialInfo and
            // VALORES_BURSATILES_RIESGO an IconTrapezoidInfo. The lowercase escala gives a
            // ScaleElementInfo whose IconText is the Escala entry's Valor.
            var market = Assert.IsType<PosicionamientoFinancieroInfoGroup>(groups[2]).InfoElements.Cast<InfoGroup>().ToList();
            Assert.IsType<IconFinancialInfo>(market[0].InfoElements.Single());
            Assert.IsType<IconTrapezoidInfo>(market[1].InfoElements.Single());
            Assert.Equal("A", Assert.IsType<ScaleElementInfo>(market[2].InfoElements.Single()).IconText);

            // A layout group with subgroups of its own holds its own values once.
            var ratios = Build(@"{'Literal':'Ratios','Distribucion':'ratios','Valores':{
                'AGRUPACION_N3':[{'Literal':'Bolsa','Valores':{'Dato':[{'Literal':'A','Tipo':'TXT','Valor':'1'}]}}],
                'Dato':[{'Literal':'Nota','Tipo':'TXT','Valor':'7'}]}}");
            // Only top-level elements are filtered here, so the subgroup's own TXT value sits
            // inside an InfoGroup and is not counted. The single TextInfo is the group's own Nota
            // value, and it appears once.
            Assert.Single(ratios.InfoElements.OfType<TextInfo>());

            // A layout that is not known makes the whole card fall back to plain titled groups.
            var fallback = Build(@"{'Literal':'Ficha','Valores':{'AGRUPACION_N2':[
                {'Literal':'Informes','Distribucion':'scroll','Valores':{'Dato':[{'Literal':'A','Tipo':'TXT','Valor':'1'}]}},
                {'Literal':'Otra','Distribucion':'mosaico','Valores':{'Dato':[{'Literal':'B','Tipo':'TXT','Valor':'2'}]}}]}}");
            // The unknown mosaico layout turns even the recognized scroll group into a
            // TitledInfoGroup. Each group keeps its one value, whose Name equals that value's
            // Literal.
            Assert.All(fallback.InfoElements, x => Assert.IsType<TitledInfoGroup>(x));
            Assert.Equal(new[] { "A", "B" }, fallback.InfoElements.Cast<InfoGroup>().Select(x => ((InfoBlock)x.InfoElements.Single()).Name));
        }
    }
}
