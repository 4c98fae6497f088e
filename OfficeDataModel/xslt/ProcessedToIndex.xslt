<?xml version="1.0" encoding="utf-8"?>
<!-- A format's index (in the format's folder): a link to each slide, section or sheet page;
     for Word, the table of contents. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:import href="common.xslt"/>
	<xsl:output method="html" encoding="utf-8" indent="yes"/>

	<xsl:variable name="Heading">
		<xsl:choose>
			<xsl:when test="/Presentation"><xsl:value-of select="$STR_index_of_slides"/></xsl:when>
			<xsl:when test="/Spreadsheet"><xsl:value-of select="$STR_index_of_sheets"/></xsl:when>
			<xsl:otherwise><xsl:value-of select="$STR_document_index"/></xsl:otherwise>
		</xsl:choose>
	</xsl:variable>

	<xsl:template match="/">
		<xsl:call-template name="page">
			<xsl:with-param name="title" select="concat($DocTitle, ' - ', $Heading)"/>
		</xsl:call-template>
	</xsl:template>

	<xsl:template name="page-content">
		<h1><xsl:value-of select="$Heading"/></h1>
		<ol class="index">
			<xsl:for-each select="$Units">
				<li>
					<a>
						<xsl:attribute name="href"><xsl:apply-templates select="." mode="page-name"/>.html</xsl:attribute>
						<xsl:apply-templates select="." mode="page-label"/>
						<xsl:if test="self::Slide">: <xsl:apply-templates select="." mode="page-title"/></xsl:if>
						<xsl:if test="self::Section and .//Heading">: <xsl:value-of select="normalize-space((.//Heading)[1])"/></xsl:if>
					</a>
				</li>
			</xsl:for-each>
		</ol>
		<xsl:call-template name="table-of-contents"/>
	</xsl:template>
</xsl:stylesheet>
