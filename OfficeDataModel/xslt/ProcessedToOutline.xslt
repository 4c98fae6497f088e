<?xml version="1.0" encoding="utf-8"?>
<!-- The outline: one page, each slide (or section, or sheet) by its title and its text as a nested list. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<xsl:variable name="OnePage" select="true()"/>
	<!-- no link to this format itself (Word passes the outline's own folder) -->
	<xsl:variable name="OutlineDirectory" select="''"/>

	<xsl:template match="/">
		<xsl:call-template name="page">
			<xsl:with-param name="title" select="concat($DocTitle, ' - ', $STR_outline_version)"/>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="page-content">
		<h1><xsl:value-of select="$STR_outline_version"/></h1>
		<ol class="outline">
			<xsl:for-each select="$Units">
				<li>
					<xsl:attribute name="id"><xsl:apply-templates select="." mode="page-name"/></xsl:attribute>
					<strong><xsl:apply-templates select="." mode="page-title"/></strong>
					<xsl:variable name="items">
						<xsl:apply-templates select="Content/*[not(@LayoutRegion = 'Title' and current()/self::Slide and normalize-space(current()/SlideTitle) != '')]" mode="outline"/>
					</xsl:variable>
					<xsl:if test="string($items) != ''"><ul><xsl:copy-of select="$items"/></ul></xsl:if>
				</li>
			</xsl:for-each>
		</ol>
	</xsl:template>

	<!-- the text only: paragraphs as items, lists nested; pictures, tables and notes left out -->
	<xsl:template match="*" mode="outline"><xsl:apply-templates select="*" mode="outline"/></xsl:template>
	<xsl:template match="text() | Image | ImageWithShortDescription | DecorativeImage | InformativeImage | WordArt | Chart | Table" mode="outline"/>
	<xsl:template match="*[@IsSpeakerNote = 'true'] | *[@IsReviewNote = 'true']" mode="outline" priority="5"/>
	<xsl:template match="*[@UseTextFrame = 'true']" mode="outline" priority="3">
		<xsl:apply-templates select="*[@Role = 'TextFrame']" mode="outline"/>
	</xsl:template>
	<xsl:template match="Paragraph | Heading" mode="outline">
		<xsl:if test="normalize-space(.) != ''">
			<li><xsl:call-template name="class"/><xsl:apply-templates select="Content/*" mode="text"/></li>
		</xsl:if>
	</xsl:template>
	<xsl:template match="UnOrderedList | OrderedList" mode="outline">
		<li class="sublist"><xsl:apply-templates select="."/></li>
	</xsl:template>
</xsl:stylesheet>
