<?xml version="1.0" encoding="utf-8"?>
<!-- Shared by the page stylesheets (xsl:import): the parameters SaveDocumentStep passes, the page
     frame (head, skip link, navigation, footer) and the document parts as HTML, text only. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<!-- where the other formats are (empty: not published) -->
	<xsl:param name="MainDir" select="'.'"/>
	<xsl:param name="IndexFileName" select="'index.html'"/>
	<xsl:param name="TextOnlyDirectory" select="''"/>
	<xsl:param name="TextMostlyDirectory" select="''"/>
	<xsl:param name="GraphicsDirectory" select="''"/>
	<xsl:param name="OutlineDirectory" select="''"/>
	<xsl:param name="HandoutDirectory" select="''"/>
	<xsl:param name="LowerResolutionDirectory" select="''"/>
	<xsl:param name="HigherResolutionDirectory" select="''"/>
	<xsl:param name="ImageLocation" select="''"/>
	<!-- this page and its neighbours (names without .html; OfficeComponent.SaveXSLTHTML names them ...SlideName) -->
	<xsl:param name="ThisSlideName" select="''"/>
	<xsl:param name="PreviousSlideName" select="''"/>
	<xsl:param name="NextSlideName" select="''"/>
	<xsl:param name="ThisPageName" select="$ThisSlideName"/>
	<xsl:param name="PreviousPageName" select="$PreviousSlideName"/>
	<xsl:param name="NextPageName" select="$NextSlideName"/>
	<xsl:param name="LastPageName" select="''"/>
	<xsl:param name="SlideNumberToRender" select="''"/>
	<xsl:param name="SectionNumber" select="''"/>
	<xsl:param name="SheetNumberToRender" select="''"/>
	<!-- options -->
	<xsl:param name="IncludeSpeakerNotes" select="''"/>
	<xsl:param name="OmitReviewNotes" select="''"/>
	<xsl:param name="IncludeIndices" select="'true'"/>
	<xsl:param name="Language" select="'en'"/>
	<!-- words (OutputStrings resources) -->
	<xsl:param name="STR_available_formats" select="''"/>
	<xsl:param name="STR_created_with1" select="''"/>
	<xsl:param name="STR_created_with2" select="''"/>
	<xsl:param name="STR_document_index" select="''"/>
	<xsl:param name="STR_graphics_version" select="''"/>
	<xsl:param name="STR_index_of_slides" select="''"/>
	<xsl:param name="STR_index_of_sheets" select="''"/>
	<xsl:param name="STR_return_to_formats" select="''"/>
	<xsl:param name="STR_table_of_contents" select="''"/>
	<xsl:param name="STR_text_mostly_version" select="''"/>
	<xsl:param name="STR_text_only_version" select="''"/>
	<xsl:param name="STR_the_document" select="''"/>
	<xsl:param name="STR_wizard_name" select="''"/>
	<xsl:param name="STR_skip_navigation" select="''"/>
	<xsl:param name="STR_index_access" select="''"/>
	<xsl:param name="STR_index_key" select="''"/>
	<xsl:param name="STR_previous_access" select="''"/>
	<xsl:param name="STR_previous_key" select="''"/>
	<xsl:param name="STR_next_access" select="''"/>
	<xsl:param name="STR_next_key" select="''"/>
	<xsl:param name="STR_slide" select="''"/>
	<xsl:param name="STR_zoom_out" select="''"/>
	<xsl:param name="STR_zoom_in" select="''"/>
	<xsl:param name="STR_text_only_access" select="''"/>
	<xsl:param name="STR_text_mostly_access" select="''"/>
	<xsl:param name="STR_graphics_access" select="''"/>
	<xsl:param name="STR_text_only_key" select="''"/>
	<xsl:param name="STR_text_mostly_key" select="''"/>
	<xsl:param name="STR_graphics_key" select="''"/>
	<xsl:param name="STR_of" select="''"/>
	<xsl:param name="STR_no_title" select="''"/>
	<xsl:param name="STR_image_of_slide" select="''"/>
	<xsl:param name="STR_chart_image" select="''"/>
	<xsl:param name="STR_summary" select="''"/>
	<xsl:param name="STR_image" select="''"/>
	<xsl:param name="STR_decorative_image" select="''"/>
	<xsl:param name="STR_informative_image" select="''"/>
	<xsl:param name="STR_long_description" select="''"/>
	<xsl:param name="STR_speaker_notes" select="''"/>
	<xsl:param name="STR_styled_text" select="''"/>
	<xsl:param name="STR_section" select="''"/>
	<xsl:param name="STR_outline_version" select="''"/>
	<xsl:param name="STR_outline_access" select="''"/>
	<xsl:param name="STR_outline_key" select="''"/>
	<xsl:param name="STR_handout_version" select="''"/>
	<xsl:param name="STR_handout_access" select="''"/>
	<xsl:param name="STR_handout_key" select="''"/>

	<!-- the document's pages: slides, sections or sheets -->
	<xsl:variable name="Units" select="/*/Content/Slide | /*/Content/Section | /*/Content/Sheet"/>
	<!-- true on the formats that hold the whole document on one page (outline, handout), on the slide images -->
	<xsl:variable name="OnePage" select="false()"/>
	<xsl:variable name="ImagePage" select="false()"/>
	<xsl:variable name="PageNumber" select="concat($SlideNumberToRender, $SectionNumber, $SheetNumberToRender)"/>
	<xsl:variable name="Unit" select="/*/Content/Slide[@SlideNum = $SlideNumberToRender]
		| /*/Content/Section[@Number = $SectionNumber] | /*/Content/Sheet[@SheetNum = $SheetNumberToRender]"/>
	<xsl:variable name="DocTitle">
		<xsl:choose>
			<xsl:when test="normalize-space(/*/Meta/Title) != ''"><xsl:value-of select="/*/Meta/Title"/></xsl:when>
			<xsl:otherwise><xsl:value-of select="$STR_the_document"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>
	<!-- the same page in another format: this page, or the format's index on a one-page format -->
	<xsl:variable name="SamePage">
		<xsl:choose>
			<xsl:when test="$PageNumber != ''"><xsl:value-of select="concat($ThisPageName, '.html')"/></xsl:when>
			<xsl:otherwise><xsl:value-of select="$IndexFileName"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>
	<!-- this page on a one-page format -->
	<xsl:variable name="Fragment">
		<xsl:if test="$PageNumber != ''"><xsl:value-of select="concat('#', $ThisPageName)"/></xsl:if>
	</xsl:variable>
	<!-- sheets have no neighbours in the parameters: they follow the workbook -->
	<xsl:variable name="PrevPage">
		<xsl:choose>
			<xsl:when test="$PreviousPageName != '' or not($Unit/self::Sheet)"><xsl:value-of select="$PreviousPageName"/></xsl:when>
			<xsl:otherwise><xsl:apply-templates select="$Unit/preceding-sibling::Sheet[1]" mode="page-name"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>
	<xsl:variable name="NextPage">
		<xsl:choose>
			<xsl:when test="$NextPageName != '' or not($Unit/self::Sheet)"><xsl:value-of select="$NextPageName"/></xsl:when>
			<xsl:otherwise><xsl:apply-templates select="$Unit/following-sibling::Sheet[1]" mode="page-name"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>
	<xsl:variable name="LastPage">
		<xsl:choose>
			<xsl:when test="$LastPageName != '' or not($Unit/self::Sheet)"><xsl:value-of select="$LastPageName"/></xsl:when>
			<xsl:otherwise><xsl:apply-templates select="$Units[last()]" mode="page-name"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>

	<!-- The page frame. root: the way from the page to the top of the save area. -->
	<xsl:template name="page">
		<xsl:param name="root" select="'..'"/>
		<xsl:param name="title"/>
		<xsl:text disable-output-escaping="yes">&lt;!DOCTYPE html&gt;&#10;</xsl:text>
		<html lang="{$Language}">
			<head>
				<title><xsl:value-of select="$title"/></title>
				<link rel="stylesheet" type="text/css" href="{$root}/officeexport.css"/>
				<link rel="stylesheet" type="text/css" href="{$root}/generatedstyles_screen.css" media="screen"/>
				<link rel="stylesheet" type="text/css" href="{$root}/generatedstyles_print.css" media="print"/>
			</head>
			<body>
				<div id="header">
					<a class="skip" href="#main"><xsl:value-of select="$STR_skip_navigation"/></a>
					<p class="doctitle"><xsl:value-of select="$DocTitle"/></p>
					<ul class="navigation">
						<xsl:call-template name="navigation"/>
					</ul>
				</div>
				<div id="main">
					<xsl:call-template name="page-content"/>
				</div>
				<div id="footer">
					<xsl:if test="$root = '..'">
						<p><a href="../{$IndexFileName}"><xsl:value-of select="$STR_return_to_formats"/></a></p>
					</xsl:if>
					<p><xsl:value-of select="concat($STR_created_with1, ' ', $STR_wizard_name, ' ', $STR_created_with2)"/></p>
				</div>
			</body>
		</html>
	</xsl:template>

	<!-- index, previous, next, last and the other formats' same page -->
	<xsl:template name="navigation">
		<li>
			<a accesskey="{$STR_index_key}">
				<xsl:attribute name="href">
					<xsl:if test="$PageNumber = ''">../</xsl:if>
					<xsl:value-of select="$IndexFileName"/>
				</xsl:attribute>
				<xsl:value-of select="$STR_index_access"/>
			</a>
		</li>
		<xsl:if test="$PageNumber != ''">
			<li>
				<xsl:call-template name="link">
					<xsl:with-param name="page" select="$PrevPage"/>
					<xsl:with-param name="key" select="$STR_previous_key"/>
					<xsl:with-param name="text" select="$STR_previous_access"/>
				</xsl:call-template>
			</li>
			<li>
				<xsl:call-template name="link">
					<xsl:with-param name="page" select="$NextPage"/>
					<xsl:with-param name="key" select="$STR_next_key"/>
					<xsl:with-param name="text" select="$STR_next_access"/>
				</xsl:call-template>
			</li>
			<li>
				<xsl:apply-templates select="$Unit" mode="page-label"/>
				<xsl:if test="$Unit/self::Sheet"><xsl:value-of select="concat(': ', $Unit/@SheetNum)"/></xsl:if>
				<xsl:value-of select="concat(' ', $STR_of, ' ')"/>
				<a href="{$LastPage}.html"><xsl:value-of select="count($Units)"/></a>
			</li>
		</xsl:if>
		<xsl:if test="$TextOnlyDirectory != ''">
			<li><a href="../{$TextOnlyDirectory}/{$SamePage}" accesskey="{$STR_text_only_key}"><xsl:value-of select="$STR_text_only_access"/></a></li>
		</xsl:if>
		<xsl:if test="$TextMostlyDirectory != ''">
			<li><a href="../{$TextMostlyDirectory}/{$SamePage}" accesskey="{$STR_text_mostly_key}"><xsl:value-of select="$STR_text_mostly_access"/></a></li>
		</xsl:if>
		<xsl:if test="$GraphicsDirectory != '' and not($ImagePage)">
			<li><a href="../{$GraphicsDirectory}/{$SamePage}" accesskey="{$STR_graphics_key}"><xsl:value-of select="$STR_graphics_access"/></a></li>
		</xsl:if>
		<xsl:if test="$OutlineDirectory != ''">
			<li><a href="../{$OutlineDirectory}/{$IndexFileName}{$Fragment}" accesskey="{$STR_outline_key}"><xsl:value-of select="$STR_outline_access"/></a></li>
		</xsl:if>
		<xsl:if test="$HandoutDirectory != ''">
			<li><a href="../{$HandoutDirectory}/{$IndexFileName}{$Fragment}" accesskey="{$STR_handout_key}"><xsl:value-of select="$STR_handout_access"/></a></li>
		</xsl:if>
	</xsl:template>

	<!-- a link to page.html, or the text shown inactive when there is no such page -->
	<xsl:template name="link">
		<xsl:param name="page"/>
		<xsl:param name="key"/>
		<xsl:param name="text"/>
		<xsl:choose>
			<xsl:when test="$page != ''"><a href="{$page}.html" accesskey="{$key}"><xsl:value-of select="$text"/></a></xsl:when>
			<xsl:otherwise><span class="inactive"><xsl:value-of select="$text"/></span></xsl:otherwise>
		</xsl:choose>
	</xsl:template>

	<!-- a page's file name (without .html) and its label -->
	<xsl:template match="Slide" mode="page-name"><xsl:value-of select="concat('slide', @SlideNum)"/></xsl:template>
	<xsl:template match="Section" mode="page-name"><xsl:value-of select="concat('document', @Number)"/></xsl:template>
	<xsl:template match="Sheet" mode="page-name"><xsl:value-of select="concat('sheet', @SheetNum)"/></xsl:template>
	<xsl:template match="Slide" mode="page-label"><xsl:value-of select="concat($STR_slide, ' ', @SlideNum)"/></xsl:template>
	<xsl:template match="Section" mode="page-label"><xsl:value-of select="concat($STR_section, ' ', @Number)"/></xsl:template>
	<xsl:template match="Sheet" mode="page-label"><xsl:value-of select="SheetName"/></xsl:template>

	<!-- a page's title: slide title, "Section N", sheet name -->
	<xsl:template match="Slide" mode="page-title">
		<xsl:choose>
			<xsl:when test="normalize-space(SlideTitle) != ''"><xsl:value-of select="SlideTitle"/></xsl:when>
			<xsl:otherwise><xsl:value-of select="$STR_no_title"/></xsl:otherwise>
		</xsl:choose>
	</xsl:template>
	<xsl:template match="Section | Sheet" mode="page-title"><xsl:apply-templates select="." mode="page-label"/></xsl:template>

	<!-- The text page (text only; text mostly shows the pictures): the slide, section or sheet to render,
	     or, with none given, the whole document. -->
	<xsl:template match="/">
		<xsl:call-template name="page">
			<xsl:with-param name="title">
				<xsl:value-of select="$DocTitle"/>
				<xsl:if test="$Unit"> - <xsl:apply-templates select="$Unit" mode="page-title"/></xsl:if>
			</xsl:with-param>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="page-content">
		<xsl:choose>
			<xsl:when test="$Unit">
				<xsl:if test="not($Unit/self::Section)"><h1><xsl:apply-templates select="$Unit" mode="page-title"/></h1></xsl:if>
				<xsl:if test="$Unit/@Number = 1"><xsl:call-template name="table-of-contents"/></xsl:if>
				<xsl:call-template name="unit-content"/>
			</xsl:when>
			<xsl:otherwise>
				<xsl:call-template name="table-of-contents"/>
				<xsl:for-each select="$Units">
					<div>
						<xsl:attribute name="id"><xsl:apply-templates select="." mode="page-name"/></xsl:attribute>
						<xsl:if test="not(self::Section)"><h1><xsl:apply-templates select="." mode="page-title"/></h1></xsl:if>
						<xsl:call-template name="unit-content"><xsl:with-param name="unit" select="."/></xsl:call-template>
					</div>
				</xsl:for-each>
			</xsl:otherwise>
		</xsl:choose>
	</xsl:template>

	<!-- Word: the headings' links -->
	<xsl:template name="table-of-contents">
		<xsl:if test="/*/TableOfContents/Content/*">
			<div class="toc">
				<h2><xsl:value-of select="$STR_table_of_contents"/></h2>
				<xsl:apply-templates select="/*/TableOfContents/Content/*"/>
			</div>
		</xsl:if>
	</xsl:template>

	<!-- a page's parts: the slide's title is its h1, so its title placeholder is left out -->
	<xsl:template name="unit-content">
		<xsl:param name="unit" select="$Unit"/>
		<xsl:param name="heading" select="'h2'"/>
		<xsl:apply-templates select="$unit/Content/*[not(@LayoutRegion = 'Title' and $unit/self::Slide and normalize-space($unit/SlideTitle) != '')]"/>
		<xsl:call-template name="speaker-notes">
			<xsl:with-param name="unit" select="$unit"/>
			<xsl:with-param name="heading" select="$heading"/>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="speaker-notes">
		<xsl:param name="unit" select="$Unit"/>
		<xsl:param name="heading" select="'h2'"/>
		<xsl:if test="$IncludeSpeakerNotes = 'TRUE' and $unit/Content/*[@IsSpeakerNote = 'true']">
			<div class="speakernotes">
				<xsl:element name="{$heading}"><xsl:value-of select="$STR_speaker_notes"/></xsl:element>
				<xsl:apply-templates select="$unit/Content/*[@IsSpeakerNote = 'true']" mode="note"/>
			</div>
		</xsl:if>
	</xsl:template>

	<!-- Parts as HTML. Unknown elements pass on to their children; text comes only from the templates below. -->
	<xsl:template match="*"><xsl:apply-templates select="*"/></xsl:template>
	<xsl:template match="text()"/>
	<xsl:template match="Meta | TableOfContents"/>
	<xsl:template match="*[@IsSpeakerNote = 'true']" priority="5"/>
	<xsl:template match="*[@IsReviewNote = 'true']" priority="5">
		<xsl:if test="$OmitReviewNotes != 'true'"><xsl:apply-templates select="." mode="note"/></xsl:if>
	</xsl:template>
	<xsl:template match="*" mode="note">
		<div><xsl:call-template name="class"/><xsl:apply-templates select="*"/></div>
	</xsl:template>

	<!-- the part's style as its class -->
	<xsl:template name="class">
		<xsl:if test="@Style != ''"><xsl:attribute name="class"><xsl:value-of select="@Style"/></xsl:attribute></xsl:if>
	</xsl:template>

	<xsl:template match="OfficeParts">
		<xsl:choose>
			<xsl:when test="@Style != ''"><div class="{@Style}"><xsl:apply-templates select="*"/></div></xsl:when>
			<xsl:otherwise><xsl:apply-templates select="*"/></xsl:otherwise>
		</xsl:choose>
	</xsl:template>

	<xsl:template match="Paragraph">
		<p><xsl:call-template name="class"/><xsl:apply-templates select="Content/*" mode="text"/></p>
	</xsl:template>

	<xsl:template match="Heading">
		<xsl:variable name="level">
			<xsl:choose>
				<xsl:when test="@Level &lt; 1">1</xsl:when>
				<xsl:when test="@Level &gt; 6">6</xsl:when>
				<xsl:otherwise><xsl:value-of select="@Level"/></xsl:otherwise>
			</xsl:choose>
		</xsl:variable>
		<xsl:element name="h{$level}">
			<xsl:attribute name="id"><xsl:value-of select="@AnchorNumber"/></xsl:attribute>
			<xsl:call-template name="class"/>
			<xsl:apply-templates select="Content/*" mode="text"/>
		</xsl:element>
	</xsl:template>

	<!-- the runs of text of a paragraph -->
	<xsl:template match="*" mode="text">
		<xsl:choose>
			<xsl:when test="@Style != ''"><span class="{@Style}"><xsl:value-of select="TextRangeContent"/></span></xsl:when>
			<xsl:otherwise><xsl:value-of select="TextRangeContent"/></xsl:otherwise>
		</xsl:choose>
	</xsl:template>
	<!-- on a one-page format, a link to another section's page goes to that section on the page -->
	<xsl:template match="LinkRange" mode="text">
		<a>
			<xsl:attribute name="href">
				<xsl:choose>
					<xsl:when test="not($OnePage and starts-with(@URL, 'document'))"><xsl:value-of select="@URL"/></xsl:when>
					<xsl:when test="contains(@URL, '#')"><xsl:value-of select="concat('#', substring-after(@URL, '#'))"/></xsl:when>
					<xsl:otherwise><xsl:value-of select="concat('#', substring-before(@URL, '.html'))"/></xsl:otherwise>
				</xsl:choose>
			</xsl:attribute>
			<xsl:call-template name="class"/>
			<xsl:value-of select="TextRangeContent"/>
		</a>
	</xsl:template>
	<xsl:template match="Break" mode="text"><br/></xsl:template>
	<xsl:template match="Anchor" mode="text"><a id="{@Name}"></a></xsl:template>

	<!-- lists: a list nested in a list stands in the item before it (in an item of its own when it comes first) -->
	<xsl:template match="UnOrderedList">
		<ul><xsl:call-template name="class"/><xsl:apply-templates select="ListItems/*" mode="item"/></ul>
	</xsl:template>
	<xsl:template match="OrderedList">
		<ol><xsl:call-template name="class"/><xsl:apply-templates select="ListItems/*" mode="item"/></ol>
	</xsl:template>
	<xsl:template match="*" mode="item">
		<xsl:if test="not(preceding-sibling::ListItem)"><li class="sublist"><xsl:apply-templates select="."/></li></xsl:if>
	</xsl:template>
	<xsl:template match="ListItem" mode="item">
		<li><xsl:call-template name="class"/>
			<xsl:if test="parent::ListItems/parent::OrderedList and @ItemNumber &gt; 0">
				<xsl:attribute name="value"><xsl:value-of select="@ItemNumber"/></xsl:attribute>
			</xsl:if>
			<xsl:for-each select="*">
				<xsl:choose>
					<xsl:when test="self::Paragraph"><xsl:apply-templates select="Content/*" mode="text"/></xsl:when>
					<xsl:otherwise><xsl:apply-templates select="."/></xsl:otherwise>
				</xsl:choose>
			</xsl:for-each>
			<xsl:apply-templates select="following-sibling::*[not(self::ListItem)][generate-id(preceding-sibling::ListItem[1]) = generate-id(current())]"/>
		</li>
	</xsl:template>

	<!-- tables (rows with no cells left out): header cells (HeaderType Row: in the header row; Column: in the header column) -->
	<xsl:template match="Table">
		<table><xsl:call-template name="class"/>
			<xsl:apply-templates select="BodyRows/TableRow[RowData/*][not($IncludeIndices != 'true' and /Spreadsheet and position() = 1 and not(RowData/TableData[not(@HeaderType = 'Row')]))]"/>
		</table>
	</xsl:template>
	<xsl:template match="TableRow">
		<tr><xsl:apply-templates select="RowData/TableData[not($IncludeIndices != 'true' and /Spreadsheet and position() = 1 and @HeaderType = 'Column')]"/></tr>
	</xsl:template>
	<xsl:template match="TableData">
		<xsl:variable name="cell">
			<xsl:choose>
				<xsl:when test="@HeaderType = 'Row' or @HeaderType = 'Column'">th</xsl:when>
				<xsl:otherwise>td</xsl:otherwise>
			</xsl:choose>
		</xsl:variable>
		<xsl:element name="{$cell}">
			<xsl:if test="@HeaderType = 'Row'"><xsl:attribute name="scope">col</xsl:attribute></xsl:if>
			<xsl:if test="@HeaderType = 'Column'"><xsl:attribute name="scope">row</xsl:attribute></xsl:if>
			<xsl:if test="@RowSpan &gt; 1"><xsl:attribute name="rowspan"><xsl:value-of select="@RowSpan"/></xsl:attribute></xsl:if>
			<xsl:if test="@ColSpan &gt; 1"><xsl:attribute name="colspan"><xsl:value-of select="@ColSpan"/></xsl:attribute></xsl:if>
			<xsl:apply-templates select="*"/>
		</xsl:element>
	</xsl:template>

	<!-- pictures, text only: each by its description; a picture turned to text by its text frame -->
	<xsl:template match="*[@UseTextFrame = 'true']" priority="3">
		<xsl:apply-templates select="*[@Role = 'TextFrame']"/>
	</xsl:template>
	<xsl:template match="Image"/>
	<xsl:template match="DecorativeImage">
		<xsl:if test="normalize-space(Description) != ''">
			<p class="image decorative"><xsl:value-of select="concat($STR_decorative_image, ': ', Description)"/></p>
		</xsl:if>
	</xsl:template>
	<xsl:template match="ImageWithShortDescription">
		<p class="image"><xsl:value-of select="concat($STR_image, ': ', Description)"/></p>
	</xsl:template>
	<xsl:template match="InformativeImage">
		<div class="image informative">
			<p><xsl:value-of select="concat($STR_informative_image, ': ', Description)"/></p>
			<xsl:call-template name="long-description"/>
		</div>
	</xsl:template>
	<xsl:template match="WordArt">
		<p class="{normalize-space(concat('wordart ', @Style))}"><xsl:value-of select="Text"/></p>
	</xsl:template>
	<xsl:template match="Chart">
		<xsl:call-template name="chart-table"/>
	</xsl:template>

	<xsl:template name="long-description">
		<div class="longdescription" id="ld-{generate-id()}">
			<p><xsl:value-of select="LongDescription"/></p>
		</div>
	</xsl:template>

	<!-- a chart's data: categories across, a row per series, each value tied to its headers -->
	<xsl:template name="chart-table">
		<div class="chart" id="ld-{generate-id()}">
			<xsl:if test="normalize-space(@Summary) != ''">
				<p class="summary" id="sum-{generate-id()}"><xsl:value-of select="concat($STR_summary, ': ', @Summary)"/></p>
			</xsl:if>
			<table>
				<xsl:if test="normalize-space(@Summary) != ''">
					<xsl:attribute name="aria-describedby">sum-<xsl:value-of select="generate-id()"/></xsl:attribute>
				</xsl:if>
				<caption>
					<xsl:choose>
						<xsl:when test="normalize-space(Caption) != ''"><xsl:value-of select="Caption"/></xsl:when>
						<xsl:otherwise><xsl:value-of select="$STR_chart_image"/></xsl:otherwise>
					</xsl:choose>
				</caption>
				<tr>
					<td></td>
					<xsl:for-each select="Categories/*">
						<th scope="col"><xsl:call-template name="data-cell"/></th>
					</xsl:for-each>
				</tr>
				<xsl:for-each select="Serieses/*">
					<tr>
						<xsl:for-each select="*[@Role = 'Label']"><th scope="row"><xsl:call-template name="data-cell"/></th></xsl:for-each>
						<xsl:for-each select="DataItems/*"><td><xsl:call-template name="data-cell"/></td></xsl:for-each>
					</tr>
				</xsl:for-each>
			</table>
		</div>
	</xsl:template>
	<xsl:template name="data-cell">
		<xsl:attribute name="id"><xsl:value-of select="@id"/></xsl:attribute>
		<xsl:if test="parent::DataItems">
			<xsl:variable name="k" select="position()"/>
			<xsl:attribute name="headers">
				<xsl:choose>
					<xsl:when test="normalize-space(@headers) != ''"><xsl:value-of select="normalize-space(@headers)"/></xsl:when>
					<xsl:otherwise><xsl:value-of select="concat(../../../../Categories/*[$k]/@id, ' ', ../../*[@Role = 'Label']/@id)"/></xsl:otherwise>
				</xsl:choose>
			</xsl:attribute>
		</xsl:if>
		<xsl:if test="normalize-space(@abbr) != ''">
			<xsl:attribute name="abbr"><xsl:value-of select="@abbr"/></xsl:attribute>
		</xsl:if>
		<xsl:value-of select="Content"/>
	</xsl:template>
</xsl:stylesheet>
